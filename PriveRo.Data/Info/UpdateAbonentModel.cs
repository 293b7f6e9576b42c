using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Info
{
    /// <summary>
    /// AbonentGuid is not nullable, so an absent value binds as Guid.Empty, while the nullable
    /// Guids stay null. The StringLength rules check length only, not digits: Okpo takes 8 to 10
    /// characters, Okfs exactly 2, Okved 2 to 6, Okpd 2 to 9, Okopf 2 to 5. Oktmo, Okato,
    /// ActivityInfo and PaymentAccount set only a maximum. StringLength, Phone and EmailAddress all
    /// accept null, so every field here is optional. Inn, Kpp, Ogrn and RegNumPfr carry no format
    /// or length check at all.
    /// </summary>
    public class UpdateAbonentModel
    {
        /// <summary>
        /// Код абонентского ящика
        /// </summary>
        public Guid AbonentGuid { get; set; }

        /// <summary>
        /// Сокращённое наименование (уникальное)
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// Полное наименование
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// Идентификационный номер налогоплательщика
        /// </summary>
        public string Inn { get; set; }

        /// <summary>
        /// Код причины постановка на учет
        /// </summary>
        public string Kpp { get; set; }

        /// <summary>
        /// Основной государственный регистрационный номер
        /// </summary>
        public string Ogrn { get; set; }

        /// <summary>
        /// Код персоны - Руководитель
        /// </summary>
        public Guid? DirectorGuid { get; set; }

        /// <summary>
        /// Код персоны - бухгалтер
        /// </summary>
        public Guid? ChiefAccountantGuid { get; set; }

        /// <summary>
        /// Код файла с изображением логотипа
        /// </summary>
        public Guid? LogoFileGuid { get; set; }

        /// <summary>
        /// Код банка
        /// </summary>
        public Guid? BankGuid { get; set; }

        /// <summary>
        /// Код налогового органа
        /// </summary>
        public Guid? TaxAuthorityGuid { get; set; }

        /// <summary>
        /// Телефон
        /// </summary>
        [Phone]
        public string Phone { get; set; }

        /// <summary>
        /// Электронная почта
        /// </summary>
        [EmailAddress(ErrorMessage = "Email имеет неверный формат")]
        public string Email { get; set; }

        /// <summary>
        /// Информация о деятельности организации
        /// </summary>
        [StringLength(255, ErrorMessage = "Поле «Информации о деятельности» должно содержать не более 255 символов")]
        public string ActivityInfo { get; set; }

        /// <summary>
        /// Номер в реестре участников в ПФР
        /// </summary>
        public string RegNumPfr { get; set; }

        /// <summary>
        /// Номер расчетного счета
        /// </summary>
        [StringLength(20, ErrorMessage = "Поле «Расчётный счёт» должно содержать не более 20 символов")]
        public string PaymentAccount { get; set; }

        /// <summary>
        /// Код ОКПО
        /// </summary>
        [StringLength(10, MinimumLength = 8)]
        public string Okpo { get; set; }

        /// <summary>
        /// Код ОКТМО
        /// </summary>
        [StringLength(11)]
        public string Oktmo { get; set; }

        /// <summary>
        /// Код ОКАТО
        /// </summary>
        [StringLength(11)]
        public string Okato { get; set; }

        /// <summary>
        /// Код ОКВЭД
        /// </summary>
        [StringLength(6, MinimumLength = 2)]
        public string Okved { get; set; }

        /// <summary>
        /// Код ОКФС
        /// </summary>
        [StringLength(2, MinimumLength = 2)]
        public string Okfs { get; set; }

        /// <summary>
        /// Код ОКПД
        /// </summary>
        [StringLength(9, MinimumLength = 2)]
        public string Okpd { get; set; }

        /// <summary>
        /// Код ОКОПФ
        /// </summary>
        [StringLength(5, MinimumLength = 2)]
        public string Okopf { get; set; }

        /// <summary>
        /// Юридический адрес
        /// </summary>
        public AddressInfoModel LegalAddress { get; set; }

        /// <summary>
        /// Фактический адрес
        /// </summary>
        public AddressInfoModel ActualAddress { get; set; }
    }
}
