/*
 * Reference catalog entry that pairs a country code with its name.
 */
namespace PriveRo.Data.Info
{
    public class CountryModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
