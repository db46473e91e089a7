/*
 * Contract for self-validating objects that expose their errors and validity and take validators,
 * with T covariant.
 */
using System.Collections.Generic;

using System;

namespace BELDAVIK.WPF.Core.Prop
{
    public interface IValidable
    {
        bool Validate();
        IEnumerable<string> Errors { get; }
        bool IsValid { get; }
        event EventHandler ValidationStatusChanged;
    }

    public interface IValidable<out T> : IValidable
    {
        void AddValidator(IValidator<T> validator);
    }
}
