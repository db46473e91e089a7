using System;
using System.ComponentModel;
using System.Linq;
namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
    /// <remarks>
    ///   http://stackoverflow.com/questions/2821843/is-it-possible-to-put-attributes-on-enum-values
    /// </remarks>
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets the description of an enum value.
        /// </summary>
        /// <param name="obj">The enum.</param>
        /// <returns></returns>
        public static string GetEnumDescription(this Enum obj)
        {
            // A null enum gives null, as does a member without a Description attribute.
            var fi = obj?.GetType().GetField(obj.ToString());
            return fi?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault()?.Description;

        }
    }
}
