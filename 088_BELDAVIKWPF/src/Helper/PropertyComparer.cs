using System.Collections.Generic;

namespace BELDAVIK.WPF.Helper
{
    /// <summary>
    /// Counts two items as equal when the named property holds equal values on both (for example
    /// devices by "SerialNumber").
    /// </summary>
    public class PropertyComparer<T> : IEqualityComparer<T>
    {
        private readonly string _propertyName;

        public PropertyComparer(string propertyName)
        {
            _propertyName = propertyName;
        }

        public bool Equals(T x, T y)
        {
            return Equals(GetValue(x), GetValue(y));
        }

        public int GetHashCode(T obj)
        {
            return GetValue(obj)?.GetHashCode() ?? 0;
        }

        private object GetValue(T item)
        {
            // Read from the item's own class, so a property declared on a base interface is found too.
            return item == null ? null : item.GetType().GetProperty(_propertyName)?.GetValue(item);
        }
    }
}
