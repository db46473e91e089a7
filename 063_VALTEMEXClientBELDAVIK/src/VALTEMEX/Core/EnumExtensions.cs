/*
 * Converts between enum values and their display text. A member's DescriptionAttribute is used
 * when present, and its name otherwise. GetValueFromNameOrDescription adds a case-insensitive
 * parse as a second attempt.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace VALTEMEX.Core
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            // GetField returns null for values with no single matching member, such as combined
            // flags or undefined numbers; the ?. then yields null and the plain ToString text is
            // returned.
            DescriptionAttribute attribute = 
                value.GetType()
                     .GetField(value.ToString())
                     ?.GetCustomAttribute(typeof(DescriptionAttribute)) as DescriptionAttribute;

            //Determines if the DescriptionAttribute has been applied to the value
            if (attribute != null)
            {
                //Returns the description
                return attribute.Description;
            }

            //Returns the string representation of the value if no description is available
            return value.ToString();
        }

        public static T GetValueFromDescription<T>(this string description)
        {
            Type type = typeof(T);

            if (!type.IsEnum)
                throw new InvalidOperationException();

            foreach (FieldInfo field in type.GetFields())
            {
                // A member that has a description is matched only by that description, ignoring
                // case; its name is not tried in this loop.
                if (field.GetCustomAttribute(typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description.Equals(description, StringComparison.InvariantCultureIgnoreCase)) 
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name.Equals(description, StringComparison.InvariantCultureIgnoreCase)) 
                        return (T)field.GetValue(null);
                }
            }
            
            // With no match, a case-sensitive parse is tried; it also accepts numeric text and
            // throws ArgumentException otherwise.
            return (T)Enum.Parse(typeof(T), description);
        }

        public static T GetValueFromNameOrDescription<T>(this string serviceTool)
        {
            try
            {
                return GetValueFromDescription<T>(serviceTool);
            }
            catch (ArgumentException)
            {
                // Example: member Active described as "Enabled", input "active". The loop skips
                // Active because it has a description and the case-sensitive parse fails, but this
                // parse returns Active.
                return (T)Enum.Parse(typeof(T), serviceTool, true);
            }
        }
    }
}
