/*
 * Reports whether an enum value's member carries the field-level FT or NonFT marker attribute,
 * found by reflecting on the enum field whose name the value's ToString gives.
 */
using System;

namespace DSMUtilities.Attributes
{
    public static class AttrExtensions
    {
        public static bool IsFT(this Enum value)
        {
            // A value that matches no named member, such as an undefined number, gives a ToString
            // with no matching field, so GetField returns null and GetCustomAttribute throws
            // instead of returning false.
            FTAttribute attribute =
          (FTAttribute)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(FTAttribute));
            return attribute != null;
        }

        public static bool IsNonFT(this Enum value)
        {
            NonFTAttribute attribute =
          (NonFTAttribute)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(NonFTAttribute));
            return attribute != null;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    class FTAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    class NonFTAttribute : Attribute
    {
    }
}
