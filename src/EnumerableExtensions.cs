using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
    public static class EnumerableExtensions
    {
        public static void Do<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>
        /// The items in the order that comesFirst(a, b) gives: true when a goes before b.
        /// </summary>
        public static IEnumerable<T> SortBy<T>(this IEnumerable<T> items, Func<T, T, bool> comesFirst)
        {
            var sorted = items.ToList();
            sorted.Sort((a, b) => comesFirst(a, b) ? -1 : comesFirst(b, a) ? 1 : 0);
            return sorted;
        }
    }
}
