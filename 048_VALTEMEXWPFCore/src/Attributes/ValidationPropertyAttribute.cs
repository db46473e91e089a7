using System;

namespace VALTEMEX.WPF.Core.Attributes
{
    /// <summary>
    /// Marks a property whose value depends on the validation state: the view models raise
    /// PropertyChanged for it after every validation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class ValidationPropertyAttribute : Attribute
    {
    }
}
