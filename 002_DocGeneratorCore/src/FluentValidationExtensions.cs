using System;
using System.Linq;
using FluentValidation;

namespace DocGenerator.Core
{
    /// <summary>
    /// The WithMessage(format, args) form of older FluentValidation versions, which the validators
    /// use: the message is the format filled with the arguments read from the validated object.
    /// </summary>
    public static class FluentValidationExtensions
    {
        public static IRuleBuilderOptions<T, TProperty> WithMessage<T, TProperty>(this IRuleBuilderOptions<T, TProperty> rule, string format, params Func<T, object>[] args)
        {
            return rule.WithMessage(x => string.Format(format, args.Select(a => a(x)).ToArray()));
        }
    }
}
