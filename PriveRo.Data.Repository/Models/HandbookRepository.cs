/*
 * Reads reference data, regions and countries, by code. Each method first checks its code and
 * throws ArgumentNullException when the check fails. When the code is valid but no row matches, it
 * returns null.
 */
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Utils.Extensions;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    public class HandbookRepository : BaseRepository, Interfaces.IHandbookRepository
    {
        public HandbookRepository(PriveRoContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Получение региона по коду
        /// </summary>
        /// <param name="code">Код региона</param>
        public async Task<Region> GetRegion(string code)
        {
            // Rejects a missing or empty code before the query. A valid code with no matching
            // region still returns null.
            if (code.IsEmpty())
            {
                throw new ArgumentNullException("code", "Параметр кода региона не заполнен.");
            }

            return await _db.Regions.SingleOrDefaultAsync(r => r.Code == code);
        }

        /// <summary>
        /// Получение страны по коду
        /// </summary>
        /// <param name="code">Код страны</param>
        public async Task<Country> GetCountry(string code)
        {
            // The country code is parsed as an integer, e.g. "abc" gives null and is rejected,
            // while "12" is looked up as CountryId 12.
            var parsedCode = code.ParseInt();
            if (parsedCode == null)
            {
                throw new ArgumentNullException("code", "Некорректный код страны.");
            }

            return await _db.Countries.SingleOrDefaultAsync(c => c.CountryId == parsedCode);
        }
    }
}
