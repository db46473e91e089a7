using System;
using System.Linq;
using BELDAVIK.EVNOVIK.Core.Attributes;

namespace BELDAVIK.EVNOVIK.Data.Extensions
{
    public static class EnumCodeExtensions
    {
        /// <summary>The reference-data code of an enum member ([Code]), else its name.</summary>
        public static string GetCode(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(CodeAttribute), false).OfType<CodeAttribute>().FirstOrDefault();
            return attribute?.Code ?? value.ToString();
        }
    }
}
