using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELDAVIK.Core.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// A new observable collection holding the items in their order; null gives an empty one.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return source == null ? new ObservableCollection<T>() : new ObservableCollection<T>(source);
        }
    }
}
