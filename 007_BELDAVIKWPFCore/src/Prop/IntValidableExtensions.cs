/*
 * Fluent extensions that attach IntRangeValidator instances to integer validables. Each one checks
 * for null, adds a single validator and returns the same validable as its concrete type, so calls
 * can be chained.
 */
using System;
using BELDAVIK.WPF.Core.Prop.Validators;

namespace BELDAVIK.WPF.Core.Prop
{
    public static class IntValidableExtensions
{
    public static TValidable LessThan<TValidable>(this TValidable validable, int maxValue, string error, bool cutOff = false)
        where TValidable : IValidable<int>
    {
        if (validable == null) {
            throw new ArgumentNullException("validable");
        }
        // The lower bound is Int32.MinValue, so only maxValue constrains; LessThan(10) is the same
        // as InRange(Int32.MinValue, 10).
        validable.AddValidator(new IntRangeValidator(Int32.MinValue, maxValue, error, cutOff));
        return validable;
    }

    public static TValidable GreaterThan<TValidable>(this TValidable validable, int minValue, string error, bool cutOff = false)
        where TValidable : IValidable<int>
    {
        if (validable == null) {
            throw new ArgumentNullException("validable");
        }
        // The upper bound is Int32.MaxValue, so only minValue constrains the value.
        validable.AddValidator(new IntRangeValidator(minValue, Int32.MaxValue, error, cutOff));
        return validable;
    }

    public static TValidable InRange<TValidable>(this TValidable validable, int minValue, int maxValue, string error, bool cutOff = false)
        where TValidable : IValidable<int>
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }
            // The bounds are passed on as given; minValue and maxValue are not compared with each
            // other here.
            validable.AddValidator(new IntRangeValidator(minValue, maxValue, error, cutOff));
            return validable;
        }
  }
}
