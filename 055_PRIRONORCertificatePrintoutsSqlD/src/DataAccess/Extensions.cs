/*
 * Reads the text of the Description attribute on an enum value's declared member.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
    public static class Extensions
    {
        public static string GetEnumDescription(this Enum obj)
        {
            // Values with no single named member, such as combined flags or undefined numbers,
            // make GetField return null, so this chain throws.
            var attribute = obj.GetType()
                .GetField(obj.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false)
                .OfType<DescriptionAttribute>()
                .FirstOrDefault();

            // Null when the member has no Description attribute.
            return attribute?.Description;
        }
    }
}
