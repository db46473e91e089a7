using System;

namespace BELDAVIK.EVNOVIK.Core.Attributes
{
    /// <summary>The reference-data code that an enum member stands for.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CodeAttribute : Attribute
    {
        public CodeAttribute(string code)
        {
            Code = code;
        }

        public string Code { get; }
    }
}
