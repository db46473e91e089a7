/*
 * Fluent extensions that attach string validators (maximum length, minimum length, required) to
 * string validables. Each one rejects a null target, registers one validator and returns the
 * validable as its concrete type for chaining.
 */
using System;
using BELDAVIK.WPF.Core.Prop.Validators;

namespace BELDAVIK.WPF.Core.Prop
{
    public static class StringValidableExtensions
    {
        public static TValidable NotLongerThan<TValidable>(this TValidable validable, int maxLenght, string error, bool cutoff = false)
            where TValidable : IValidable<string>
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }
            // A limit of zero or less is rejected before any validator is created, so
            // NotLongerThan(0, ...) throws ArgumentOutOfRangeException.
            if (maxLenght <= 0)
            {
                throw new ArgumentOutOfRangeException("maxLenght");
            }
            // StringLengthValidator takes the error first and then the bounds, the reverse of
            // IntRangeValidator; here the minimum is fixed at 0.
            var validator = new StringLengthValidator(error, 0, maxLenght, cutoff);
            validable.AddValidator(validator);
            return validable;
        }

        public static TValidable NotShorterThan<TValidable>(this TValidable validable, int minLength, string error, bool cutoff = false)
            where TValidable : IValidable<string>
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            // minLength is not range-checked here, and the upper bound is Int32.MaxValue, so only
            // the minimum applies.
            var validator = new StringLengthValidator(error, minLength, Int32.MaxValue, cutoff);
            validable.AddValidator(validator);
            return validable;
        }

        /// <summary>
        /// Unlike the length helpers, cutoff defaults to true here.
        /// </summary>
        public static TValidable Required<TValidable>(this TValidable validable, string error, bool cutoff = true)
            where TValidable : IValidable<string>
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            var validator = new StringNullValidator(error, cutoff);
            validable.AddValidator(validator);
            return validable;
        }
    }
}
