using System.Collections.Generic;

namespace BELDAVIK.Core.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items one by one (e.g. to an ObservableCollection, which has no AddRange).
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
