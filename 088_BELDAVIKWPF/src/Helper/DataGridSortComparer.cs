using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace BELDAVIK.WPF.Helper
{
    /// <summary>
    /// Orders items the way a sorted DataGrid column shows them: by the value under the column's
    /// SortMemberPath (a property path such as "Customer.Name"), descending when the column says so.
    /// </summary>
    public class DataGridSortComparer<T> : IComparer<T>
    {
        private readonly ListSortDirection? _direction;
        private readonly string[] _path;

        public DataGridSortComparer(ListSortDirection? direction, string sortMemberPath)
        {
            _direction = direction;
            _path = (sortMemberPath ?? string.Empty).Split('.');
        }

        public int Compare(T x, T y)
        {
            var result = Comparer.Default.Compare(GetValue(x), GetValue(y));
            return _direction == ListSortDirection.Descending ? -result : result;
        }

        private object GetValue(object item)
        {
            foreach (var name in _path)
            {
                if (item == null || name.Length == 0)
                {
                    break;
                }

                item = item.GetType().GetProperty(name)?.GetValue(item);
            }

            return item;
        }
    }
}
