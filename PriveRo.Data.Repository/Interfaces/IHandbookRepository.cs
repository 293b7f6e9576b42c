using System.Threading.Tasks;
using PriveRo.Data.Models.BaseTypes;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Reference-data lookups: a region or a country is fetched by its string code.
    /// </summary>
    public interface IHandbookRepository
    {
        /// <summary>
        /// Получить регион по коду
        /// </summary>
        /// <param name="code">Код региона</param>
        /// <returns>Регион</returns>
        Task<Region> GetRegion(string code);

        /// <summary>
        /// Получить страну по коду
        /// </summary>
        /// <param name="code">Код страны</param>
        /// <returns>Страна</returns>
        Task<Country> GetCountry(string code);
    }
}
