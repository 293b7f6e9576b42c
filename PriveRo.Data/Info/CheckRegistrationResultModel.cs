/*
 * Holds the outcome of a registration check as an integer code and an error text.
 */
namespace PriveRo.Data.Info
{
    public class CheckRegistrationResultModel
    {
        public int Code { get; set; }
        public string Error { get; set; }
    }
}
