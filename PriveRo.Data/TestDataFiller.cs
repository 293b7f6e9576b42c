/*
 * Seeds operator records for the two operator constants. InitOperators checks each one by global
 * id and calls FillOperatorData only when it is missing. FillOperatorData adds any missing abonent
 * type, operator and abonent, then a new docflow member on the EDI direction. Each
 * FillOperatorData call ends with SaveChanges, so the existence checks in the second call see the
 * rows saved by the first.
 */
using System;
using System.Linq;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Api;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data
{
    public static class TestDataFiller
    {
        public static void FillTestData(PriveRoContext context)
        {
        }

        private static void FillOperatorData(PriveRoContext context, ParticipantInfo info, Guid operatorId)
        {
            // First throws InvalidOperationException when no direction with the EDI GUID exists,
            // so that direction must be seeded beforehand.
            var direction = context.Directions.First(d => d.DirectionGuid == Constants.Docflow.EDI.DirectionGuid);
            if (!context.AbonentTypes.Any(t => t.TypeId == AbonentTypeOption.Operator))
                context.AbonentTypes.Add(new AbonentType(AbonentTypeOption.Operator, "Оператор"));
            if (!context.Operators.Any(o => o.Prefix == info.AbonentId))
                context.Operators.Add(new Operator(info.AbonentId, info.Name, info.Inn, info.Kpp, operatorId));
            // An existing abonent with the same Inn and Kpp is reused, so operators that share
            // them are linked to one abonent.
            var abonent = context.Abonents.FirstOrDefault(a => a.Inn == info.Inn && a.Kpp == info.Kpp);
            if (abonent == null)
            {
                abonent = new Abonent
                {
                    AbonentGuid = Guid.NewGuid(),
                    FullName = info.Name,
                    ShortName = info.Name,
                    Inn = info.Inn,
                    Kpp = info.Kpp,
                    TypeId = AbonentTypeOption.Operator,
                    EntityTypeId = EntityTypeOption.Operator
                };
                context.Abonents.Add(abonent);
            }
            // No existence check is made here because InitOperators calls this only when no
            // docflow member has this global id.
            var dm = new DocflowMember
            {
                MemberGuid = Guid.NewGuid(),
                GlobalId = info.AbonentId,
                Direction = direction,
                Abonent = abonent,
                OperatorGuid = operatorId
            };
            context.DocflowMembers.Add(dm);

            context.SaveChanges();
        }

        public static void InitOperators(PriveRoContext dbContext)
        {
            // Repeated runs skip any operator whose global id is already present, so only missing
            // operators are seeded.
            if (!dbContext.DocflowMembers.Any(pp => pp.GlobalId == Constants.Docflow.Operator.КА.AbonentId))
            {
                FillOperatorData(dbContext, Constants.Docflow.Operator.КА, Constants.Docflow.Operator.КА_Guid);
            }
            if (!dbContext.DocflowMembers.Any(pp => pp.GlobalId == Constants.Docflow.Operator.ГПБ.AbonentId))
            {
                FillOperatorData(dbContext, Constants.Docflow.Operator.ГПБ, Constants.Docflow.Operator.ГПБ_Guid);
            }
        }
    }
}
