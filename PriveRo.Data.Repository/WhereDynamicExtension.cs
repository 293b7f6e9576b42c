using System;
using System.Linq;
using PriveRo.PlainObject.Models;

namespace PriveRo.Data.Repository
{
    /// <summary>
    /// Условия отбора для запросов списков
    /// </summary>
    public static class WhereDynamicExtension
    {
        /// <summary>
        /// Оставить записи, не отключенные до начала периода и начавшие действовать к его концу
        /// </summary>
        /// <param name="query">Запрос</param>
        /// <param name="dateFrom">Начало периода (без него - только неотключенные)</param>
        /// <param name="dateTo">Конец периода</param>
        public static IQueryable<T> NotDeleted<T>(IQueryable<T> query, DateTime? dateFrom, DateTime? dateTo)
            where T : ParticipantInfo
        {
            // A record is kept if it was switched off on dateFrom or later. With DateOff equal to
            // dateFrom it still stays in.
            query = dateFrom == null
                ? query.Where(i => i.DateOff == null)
                : query.Where(i => i.DateOff == null || i.DateOff >= dateFrom);

            if (dateTo != null)
            {
                // A null DateStart counts as already started. A record starting exactly on dateTo
                // is kept.
                query = query.Where(i => i.DateStart == null || i.DateStart <= dateTo);
            }

            return query;
        }
    }
}
