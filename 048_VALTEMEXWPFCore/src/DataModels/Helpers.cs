using System;
using System.ComponentModel;
using System.Linq;

namespace VALTEMEX.WPF.Core.DataModels
{
    /// <summary>
    /// Small helpers for the data models.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// The text of the value's DescriptionAttribute, or the value's name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? value.ToString();
        }
    }
}
