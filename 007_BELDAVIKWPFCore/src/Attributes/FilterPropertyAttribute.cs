using System;
using System.Linq;
using System.Reflection;

namespace BELDAVIK.WPF.Core.Attributes
{
    /// <summary>
    /// Marks a view-model property as a list filter, so that clearing the filters resets it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class FilterPropertyAttribute : Attribute
    {
        /// <summary>
        /// Sets every writable filter property of the view model back to its empty value (null, or the value
        /// type's default) through its own setter.
        /// </summary>
        public static void ClearAttachedAttributes(object viewModel)
        {
            if (viewModel == null) return;
            var filters = viewModel.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(FilterPropertyAttribute), true));
            foreach (var property in filters)
            {
                var type = property.PropertyType;
                property.SetValue(viewModel, type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null);
            }
        }
    }
}
