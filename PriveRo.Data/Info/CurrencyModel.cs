/*
 * Reference catalog entry for a currency; ISONumber starts with a default text until it is set.
 */
namespace PriveRo.Data.Info
{
    public class CurrencyModel
    {
        public string ISOValue { get; set; }
        public string ISONumber
        {
            get => _isoNumber;
            set => _isoNumber = value;
        }

        public string Currency { get; set; }

        private string _isoNumber = "нет";
    }
}
