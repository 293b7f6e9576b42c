/*
 * Bundles the currency, unit and country reference lists into one object.
 */
using System.Collections.Generic;

namespace PriveRo.Data.Info
{
    public class HandbooksModel
    {
        public List<CurrencyModel> Currencies { get; set; }
        public List<UnitModel> Units { get; set; }
        public List<CountryModel> Countries { get; set; }

        public HandbooksModel(){}

        /// <summary>
        /// Keeps the passed lists by reference, without copying or null checks.
        /// </summary>
        public HandbooksModel(List<CurrencyModel> currencies, List<UnitModel> units, List<CountryModel> countries)
        {
            Currencies = currencies;
            Units = units;
            Countries = countries;
        }
    }
}
