using PriveRo.Data.Models.Enums;
using PriveRo.PlainObject.ViewModel.Identity;
using Newtonsoft.Json;
using System;

namespace PriveRo.PlainObject.ViewModel.Document
{
    /// <summary>
    /// Describes one side of a PackageDto, either Sender or Receiver.
    /// </summary>
    public class MemberDto
    {
        /// <summary>
        /// Id абонента
        /// </summary>
        public string AbonentId { get; set; }

        /// <summary>
        /// 0 - ЮЛ, 1 - ФЛ, 2 - ИП
        /// </summary>
        public EntityTypeOption Type { get; set; }

        /// <summary>
        /// Наименование организации, если тип документа является юридическим; Фамилия, имя, отчество сотрудника, если тип документа является физическим лицом
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ИНН
        /// </summary>
        public string Inn { get; set; }

        /// <summary>
        /// КПП
        /// </summary>
        public string Kpp { get; set; }

        /// <summary>
        /// Director is a reference and stays null unless set.
        /// </summary>
        public BasePersonViewModel Director { get; set; }

        /// <summary>
        /// Operator fields are independent strings; this class requires none of them.
        /// </summary>
        public string OperatorName { get; set; }
        public string OperatorInn { get; set; }
        public string OperatorPrefix { get; set; }

    }
}
