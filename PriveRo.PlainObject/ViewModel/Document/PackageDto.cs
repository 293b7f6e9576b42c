using PriveRo.Data.Models.Enums;
using System;

namespace PriveRo.PlainObject.ViewModel.Document
{
    /// <summary>
    /// Контейнер для отправки на подпись/проверки/подписанные пакеты и т.д. работают по этой схеме
    /// </summary>
    public class PackageDto
    {
        /// <summary>
        /// Receiver, Sender and Docflow all start as null; set each before reading nested fields.
        /// </summary>
        public MemberDto Receiver { get; set; }
        public MemberDto Sender { get; set; }
        public DocflowDto Docflow { get; set; }

        /// <summary>
        /// Транзакция документа. Например: FiatToParty - Формализованный документооборот
        /// </summary>
        public DocflowTypeOption TransactionTemplateId { get; set; }

        /// <summary>
        /// Код транзакции в формализованном документообороте
        /// </summary>
        public string TransactionCode { get; set; }
        /// <summary>
        /// Null when no draft GUID is given.
        /// </summary>
        public Guid? DraftGuid { get; set; }


    }
}
