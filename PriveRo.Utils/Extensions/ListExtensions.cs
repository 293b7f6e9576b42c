using System;
using System.Collections.Generic;
using System.Linq;

namespace PriveRo.Utils.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Разделить список на несколько списков выбранного размера
        /// </summary>
        /// <typeparam name="T">Тип элементов</typeparam>
        /// <param name="items">Исходный список</param>
        /// <param name="chunkSize">Размер полученных списков</param>
        /// <returns>Списки выбранного размера</returns>
        public static IEnumerable<List<T>> ToChunksWithChunkSize<T>(this IEnumerable<T> items, int chunkSize)
        {
            // A new list is started after each yield, so lists already returned are never changed
            // later.
            var list = new List<T>(chunkSize);
            foreach (var item in items)
            {
                list.Add(item);

                if (list.Count != chunkSize) continue;

                yield return list;
                list = new List<T>(chunkSize);
            }

            // The last chunk may be shorter than chunkSize. An empty source yields no lists.
            if (list.Any())
            {
                yield return list;
            }

        }


        /// <summary>
        /// Разделить список на указанное число списков
        /// </summary>
        /// <typeparam name="T">Тип элементов</typeparam>
        /// <param name="items">Исходный список</param>
        /// <param name="maxChunkCount">Количество помещаемых в результат списков</param>
        /// <returns>Полученные списки</returns>
        public static IEnumerable<IEnumerable<T>> ToChunksWithChunkCount<T>(this IEnumerable<T> items, int maxChunkCount)
        {
            // The source is counted here and enumerated again for every chunk, so a lazy source
            // runs once per chunk plus once more.
            var itemCount = items.Count();
            // When there are fewer items than chunks, everything goes into a single chunk.
            var chunkCount = maxChunkCount > itemCount ? 1 : maxChunkCount;
            var itemCountInChunk = itemCount / chunkCount;

            for (var i = 0; i < chunkCount; i++)
            {
                // The last chunk takes the rest. For example, 10 items in 3 chunks give 10/3 = 3,
                // so the chunks hold 3, 3 and 4 items.
                if (i == chunkCount - 1)
                {
                    yield return items.Skip(i * itemCountInChunk);
                }
                else
                {
                    yield return items.Skip(i * itemCountInChunk).Take(itemCountInChunk);
                }
            }

        }


        /// <summary>
        /// Расширение для добавления элемента в список без полей и методов
        /// </summary>
        /// <typeparam name="T">Тип элементов</typeparam>
        /// <param name="items">Исходный список</param>
        /// <param name="item">Добавляемый элемент</param>
        /// <returns>Новый список с добавленным элементом</returns>
        public static IEnumerable<T> Add<T>(this IEnumerable<T> items, T item)
        {
            // Returns a new list, and the source is left unchanged.
            var result = new List<T>();

            result.AddRange(items);

            result.Add(item);

            return result;
        }

        /// <summary>
        /// Stops at the first match. An empty sequence gives false.
        /// </summary>
        public static bool Exists<T>(this IEnumerable<T> items, Predicate<T> predicate)
        {
            foreach (T item in items)
            {
                if (predicate(item))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
