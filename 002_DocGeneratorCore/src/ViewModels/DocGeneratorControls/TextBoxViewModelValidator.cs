/*
 * Defines FluentValidation rules for text box view models. Each rule is switched on by a flag or
 * limit on the model being validated, and its failure message is read from that model's own
 * message property.
 */
using DocGenerator.Core.ViewModels.Templates;
using FluentValidation;
using System.Text.RegularExpressions;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    public class TextBoxViewModelValidator : DocGeneratorControlValidator<DocGeneratorTextBoxViewModel>
    {
        /// <summary>
        /// Allows letters, spaces, newlines and tabs only; the * also lets an empty string pass.
        /// </summary>
        private const string LettersOnlyRegex = "^[a-z A-Z\n\t]*$";
        /// <summary>
        /// Matches only when none of these characters appears: period, apostrophe, square brackets,
        /// parentheses, braces, colon, semicolon, comma, hyphen, underscore, question mark, slashes
        /// or double quote. For example, "A-1" fails on the hyphen.
        /// </summary>
        private string NoPunctuationRegex = @"^[^.'\[\]\(\){}:;,.\-_\?\/\\""]*$";

        public TextBoxViewModelValidator()
        {
            When(x => x.Required, () =>
            {
                RuleFor(x => x.Value)
                .NotEmpty()
                .WithMessage("{0}", x => x.RequiredFieldMessage);
            });
            // A null value skips both length rules, leaving emptiness to the Required rule.
            When(x => x.MinLength != null && x.Value != null, () =>
            {
                RuleFor(x => x.Value)
                .Must(ValidateMinimalLength)
                .WithMessage("{0}", x => x.ValueGreaterThanMinMessage);
            });
            When(x => x.MaxLength != null && x.Value != null, () =>
            {
                RuleFor(x => x.Value)
                .Must(ValidateMaximalLength)
                .WithMessage("{0}", x => x.ValueLessEqualThanMaxMessage);
            });
            // Unlike the length rules, these two are not guarded against a null Value, and their
            // checks return false for null, so a null value fails them.
            When(x => x.LettersOnly, () =>
            {
                RuleFor(x => x.Value)
                .Must(ValidateLettersRegex)
                .WithMessage("{0}", y => y.LettersOnlyMessage);
            });
            When(x => x.NoPunctuation, () =>
            {
                RuleFor(x => x.Value)
                .Must(ValidateNoPunctuationRegecx)
                .WithMessage("{0}", y => y.NoPunctuationMessage);
            });
        }

        private bool ValidateMinimalLength(DocGeneratorTextBoxViewModel m, string v)
        {
            // With MinLength 3, "ab" fails and "abc" passes; the null branch is not reached
            // through the rule, because the When condition already excludes null.
            return v != null ? v.Length >= m.MinLength.Value : false;
        }

        private bool ValidateMaximalLength(DocGeneratorTextBoxViewModel m, string v)
        {
            return v != null ? v.Length <= m.MaxLength.Value : false;
        }

        private bool ValidateLettersRegex(DocGeneratorTextBoxViewModel m, string v)
        {
            return v != null && Regex.IsMatch(v, LettersOnlyRegex);
        }

        private bool ValidateNoPunctuationRegecx(DocGeneratorTextBoxViewModel m, string v)
        {
            return v != null && Regex.IsMatch(v, NoPunctuationRegex);
        }
    }
}
