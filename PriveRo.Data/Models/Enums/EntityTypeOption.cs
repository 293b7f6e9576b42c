/*
 * Entity kinds numbered 1 to 6, starting at Juridical.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum EntityTypeOption
    {
        Juridical = 1,
        IndividualEntrepreneur,
        Person,
        Operator,
        Foreign,
        NeUch
    }
}
