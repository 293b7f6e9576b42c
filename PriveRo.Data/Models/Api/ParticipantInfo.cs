/*
 * Flat view of a docflow participant, built from a DocflowMember by copying the member's ids and
 * operator plus the abonent's Inn, Kpp, short name, entity type and director. SubjectTypeName
 * turns the entity type into a display word, and ToString returns AbonentId.
 */
using System;

using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models.Api
{
    public class ParticipantInfo
    {
        public string AbonentId { get; set; }

        public Guid MemberGuid { get; set; }

        public Guid AbonentGuid { get; set; }

        public string Name { get; set; }

        public string Inn { get; set; }

        public string Kpp { get; set; }

        public EntityTypeOption Type { get; set; }

        public BaseTypes.Person Director { get; set; }

        public string SubjectTypeName
        {
            get
            {
                // Only EntityTypeOption.Operator gives "спецоператор"; any other value falls
                // through to "абонент".
                switch (Type)
                {
                    case EntityTypeOption.Operator:
                        return "спецоператор";

                    default:
                        return "абонент";
                }
            }
        }

        public static ParticipantInfo GetParticipantInfo(DocflowMember docflowMember)
        {
            // A null member is rejected up front. The member's Abonent must also be present,
            // because its fields are read without a check.
            if (docflowMember == null)
            {
                throw new ArgumentNullException("Не задан участник ДО");
            }

            return new ParticipantInfo()
            {
                AbonentId = docflowMember.GlobalId,
                Inn = docflowMember.Abonent.Inn,
                Kpp = docflowMember.Abonent.Kpp,
                Name = docflowMember.Abonent.ShortName,
                Type = docflowMember.Abonent.EntityTypeId,
                Director = docflowMember.Abonent.Director,
                Operator = docflowMember.Operator,
                MemberGuid = docflowMember.MemberGuid,
                AbonentGuid = docflowMember.AbonentGuid,
            };
        }

        public Operator Operator { get; set; }
        public override string ToString() => AbonentId;
    }
}
