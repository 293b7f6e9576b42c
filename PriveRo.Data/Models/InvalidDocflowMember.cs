using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Models
{
    /// <summary>
    /// Участник документооборота с ошибкой (недействительный).
    /// </summary>
    public class InvalidDocflowMember
    {
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// MemberGuid is a plain value here. No navigation or foreign key attribute ties it to a
        /// member row.
        /// </summary>
        public Guid MemberGuid { get; set; }

        public InvalidDocflowMemberType InvalidType { get; set; }

        public string ErrorMessage { get; set; }

        public DateTimeOffset LastUpdateDate { get; set; }
    }
}
