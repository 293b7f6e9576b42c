using System;
using System.Collections.Generic;
using PriveRo.Data.Models;
using System.Linq;

namespace PriveRo.Data.Track
{
    public static class EntityTracker
    {
        /// <summary>
        /// Pairs original and modified items by position and by key, and gives each one a state.
        /// Example: original [A,B] and modified [A,C] give A NotChanged or Modified, B Deleted,
        /// then C Added.
        /// </summary>
        public static List<TrackingEntity<T, TK>> GetTrackedList<T, TK>(
            IEnumerable<T> modifiedList, IEnumerable<T> originalList, Func<T, TK> keySelector)
        {
            var result = new List<TrackingEntity<T, TK>>();

            // Для удобства отслеживания преобразуем входные списки в списки состояния
            var modifiedTrackers = modifiedList.Select(m => new TrackingEntity<T, TK>(m, keySelector)).ToList();
            var originalTrackers = originalList.Select(o => new TrackingEntity<T, TK>(o, keySelector)).ToList();

            // Uses default equality, so a reference type without an Equals override counts as
            // Modified unless it is the same instance.
            Func<T, T, bool> isEqual = (left, right) =>
                EqualityComparer<T>.Default.Equals(left, right);
            Func<TK, TK, bool> isKeyEqual = (left, right) =>
                EqualityComparer<TK>.Default.Equals(left, right);

            // Counts the originals that advanced the walk. After the loop it marks where the
            // unvisited modified items begin.
            var currentIndex = 0;
            foreach (var originalItem in originalTrackers)
            {
                // Сравниваем и создаём удалённые состояния
                if (!modifiedTrackers.Any(i => isKeyEqual(i.Key, originalItem.Key))) // no modified item with key
                {
                    TrackingEntity<T, TK> replacingItem = null;

                    // Try to find an item at same index to replace
                    var currentIndexOfOriginal = originalTrackers.IndexOf(originalItem);

                    if (currentIndexOfOriginal < modifiedTrackers.Count)
                        replacingItem = modifiedTrackers[currentIndexOfOriginal];

                    // Save as deleted state
                    originalItem.State = TrackingState.Deleted;
                    result.Add(originalItem);

                    // If replacing item found - check can we use add or update legacy and save as such state
                    if (replacingItem != null)
                    {
                        // A replacement whose key exists among the originals is Modified,
                        // otherwise Added.
                        bool updateLegacy = !originalTrackers.Any(i => isKeyEqual(i.Key, replacingItem.Key));
                        replacingItem.State = updateLegacy ? TrackingState.Added : TrackingState.Modified;
                        result.Add(replacingItem);
                    }
                }
                else // current original item has modified item with same key
                {
                    // An original past the end of the modified list adds nothing and does not
                    // advance currentIndex.
                    if (originalTrackers.IndexOf(originalItem) >= modifiedTrackers.Count)
                        continue;

                    var modifiedItem = modifiedTrackers[currentIndex];

                    // Проверяем, что элементы находятся на одном и том же индексе
                    // Если да, то добавляем либо элемент без изменений, либо обновлённый
                    if (isKeyEqual(modifiedItem.Key, originalItem.Key))
                    {
                        var isEqualEntity = isEqual(modifiedItem.Entity, originalItem.Entity);
                        modifiedItem.State = isEqualEntity ? TrackingState.NotChanged : TrackingState.Modified;
                        result.Add(modifiedItem);
                    }
                    // Если ключи не равны, смотрим, какие элементы находятся
                    // Если не найден оригинальный с нужным ключом, то это добавление, иначе - устаревание справочника
                    else
                    {
                        bool updateLegacy = !originalTrackers.Any(i => isKeyEqual(i.Key, modifiedItem.Key));
                        modifiedItem.State = updateLegacy ? TrackingState.Added : TrackingState.Modified;
                        result.Add(modifiedItem);
                    }
                }

                currentIndex++;
            }

            // Modified items past the visited positions are appended: Modified if an original
            // shares the key, otherwise Added.
            if (modifiedTrackers.Count > currentIndex)
            {
                var addItems = modifiedTrackers
                    .Skip(currentIndex)
                    .ToList();

                foreach (var addItem in addItems)
                {
                    addItem.State = originalTrackers.Any(i => isKeyEqual(i.Key, addItem.Key))
                        ? TrackingState.Modified
                        : TrackingState.Added;
                }

                result.AddRange(addItems);
            }

            return result;
        }
    }

    public class TrackingEntity<T, TK>
    {
        public TrackingEntity(T entity, Func<T, TK> keySelector)
        {
            Entity = entity;
            // The key is computed once here, so later edits to the entity do not change it.
            Key = keySelector(entity);
        }

        public TK Key { get; private set; }
        public T Entity { get; private set; }

        public TrackingState State { get; set; }

        /// <summary>
        /// Equality also requires the same State. A null or foreign obj makes the cast or the
        /// access throw.
        /// </summary>
        public override bool Equals(object obj)
        {
            var t = (TrackingEntity<T, TK>) obj;
            return EqualityComparer<T>.Default.Equals(t.Entity, Entity) && t.State == State;
        }

        public override string ToString()
        {
            return $"{Entity}, State: {State}";
        }
    }
}
