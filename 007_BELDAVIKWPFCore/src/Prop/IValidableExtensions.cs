/*
 * Adds a generic Should extension that wraps any predicate and error message in a
 * PredicateValidator and registers it on the validable.
 */
using System;
using BELDAVIK.WPF.Core.Prop.Validators;

namespace BELDAVIK.WPF.Core.Prop
{
    public static class IValidableExtensions
    {
        /// <summary>
        /// Returns void, so unlike the typed range and length helpers it cannot be chained; a null
        /// validable throws before any validator is built.
        /// </summary>
        public static void Should<T>(this IValidable<T> validable, Predicate<T> predicate, string errorMessage, bool cutoff = false)
        {
            if (validable==null)
            {
                throw new ArgumentNullException("validable");
            }
            var validator = new PredicateValidator<T>(predicate, errorMessage, cutoff);
            validable.AddValidator(validator);

            
    }
}
}
