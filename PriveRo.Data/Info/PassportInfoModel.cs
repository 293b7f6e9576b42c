/*
 * Identity document details for a person, validated for enum value, past date and field lengths,
 * and built from the stored Passport entity.
 */
using PriveRo.Data.Attributes;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Info
{
    public class PassportInfoModel
    {
        [ValidEnumValue]
        public PassportTypeOption PassportType { get; set; }
        public Country Citizenship { get; set; }
        [PastDate(true)]
        [Display(Name = "Дата выдачи документа")]
        public DateTime? Date { get; set; }
        [StringLength(7)]
        public string DepartmentCode { get; set; }
        [StringLength(200)]
        public string Issuer { get; set; }
        [StringLength(25)]
        public string Number { get; set; }
        [StringLength(26)]
        public string Series { get; set; }
        [StringLength(50)]
        public string BirthPlace { get; set; }

        public PassportInfoModel()
        {

        }

        /// <summary>
        /// A null passport leaves every field at its default value.
        /// </summary>
        public PassportInfoModel(Passport passport)
        {
            if (passport != null)
            {
                // A type of 0 is treated as unset and replaced with RussianCitizenPassport, which
                // changes the passed entity as well as this model.
                if (passport.PassportTypeId == 0) passport.PassportTypeId = PassportTypeOption.RussianCitizenPassport;

                PassportType = passport.PassportTypeId;
                Citizenship = passport.Citizenship;
                Date = passport.Date;
                DepartmentCode = passport.DepartmentCode;
                Issuer = passport.Issuer;
                Number = passport.Number;
                Series = passport.Series;
                BirthPlace = passport.BirthPlace;
            }
        }
    }
}
