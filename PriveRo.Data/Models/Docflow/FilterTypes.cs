/*
 * Docflow filter fields with explicit values 0 to 7; All is 0.
 */
namespace PriveRo.Data.Models.Docflow
{
    public enum FilterTypes
    {
        All = 0,
        Inn = 1,
        SenderInn = 2,
        ReceiverInn = 3,
        Name = 4,
        SenderName = 5,
        ReceiverName = 6,
        Responsible = 7
    }
}
