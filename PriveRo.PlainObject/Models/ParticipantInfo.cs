using PriveRo.Data.Models.Enums;
using Newtonsoft.Json;
using System;

namespace PriveRo.PlainObject.Models
{

    /// <summary>
    /// Информация о сотруднике
    /// </summary>
    public class ParticipantInfo
    {
        /// <summary>
        /// ID участника
        /// </summary>
        public Guid ParticipantGuid { get; set; }

        /// <summary>
        /// Наименование участника (имя + отчество + фамилия)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Должность
        /// </summary>
        public string Post { get; set; }

        /// <summary>
        /// Сотрудник активирован/Сотрудник не активирован
        /// </summary>
        public bool IsActivated { get; set; }

        /// <summary>
        /// Начало действия сертификата пользователя
        /// </summary>
        public DateTime? CertStart { get; set; }

        /// <summary>
        /// Окончание действия сертификата пользователя
        /// </summary>
        public DateTime? CertEnd { get; set; }

        /// <summary>
        /// Nullable, so a participant may carry no request state; RequestState is a separate string
        /// and nothing here keeps the two in step.
        /// </summary>
        public RegistrationRequestStateOption? RequestStateId { get; set; }

        public string RequestState { get; set; }
        
        /// <summary>
        /// Start and off dates are both optional and not checked against each other.
        /// </summary>
        public DateTime? DateStart { get; set; }

        public DateTime? DateOff { get; set; }
    }


    /// <summary>
    /// Профиль тот же парциант только с деталями 
    /// </summary>
    public class ProfileInfo : ParticipantInfo
    {
        /// <summary>
        /// ShortName and Inn are separate from the inherited Name.
        /// </summary>
        public Guid DocflowMemberGuid { get; set; }
        public string ShortName { get; set; }
        public string Inn { get; set; }
    }
}
