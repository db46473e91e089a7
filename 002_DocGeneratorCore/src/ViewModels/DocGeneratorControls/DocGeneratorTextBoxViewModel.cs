/*
 * Three field view models that each keep their state as one typed Value and show it as text
 * through ValueString, while AssignValue turns stored text back into Value. The text box also
 * carries length, letter and punctuation limits with their messages, and InternalValidation passes
 * the text box to TextBoxViewModelValidator through ValidationHelper. The calendar holds a
 * nullable date, and the photo field marks its string as Base64 through DataType.
 */
using DocGenerator.Core.Validation;
using DocGenerator.Core.ViewModels.Templates;
using FluentValidation.Results;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    /// <summary>
    /// A free-text field, checked by TextBoxViewModelValidator.
    /// </summary>
    public class DocGeneratorTextBoxViewModel : DocGeneratorControlViewModel<string>
    {
        public int? MinLength { get; set; }

        public int? MaxLength { get; set; }

        public bool LettersOnly { get; set; }

        public bool NoPunctuation { get; set; }

        public string LettersOnlyMessage { get; set; }

        public string NoPunctuationMessage { get; set; }

        public string ValueGreaterThanMinMessage { get; set; }

        public string ValueLessEqualThanMaxMessage { get; set; }

        public bool MultiLine { get; set; }

        public int Height { get; set; }

        public override string ValueString => Value;

        public override void AssignValue(string valToAssign)
        {
            Value = valToAssign;
        }

        public override ValidationResult InternalValidation()
        {
            return ValidationHelper.Validate<TextBoxViewModelValidator, DocGeneratorTextBoxViewModel>(this);
        }
    }

    /// <summary>
    /// A date field.
    /// </summary>
    public class DocGeneratorCalendarViewModel : DocGeneratorControlViewModel<System.DateTime?>
    {
        public override Common.DataType DataType => Common.DataType.Date;

        /// <summary>
        /// A null Value gives null, not an empty string. A set date is written in the current
        /// culture's short date pattern "d".
        /// </summary>
        public override string ValueString => Value?.ToString("d");

        public override void AssignValue(string valToAssign)
        {
            System.DateTime date;
            // TryParse uses the current culture, and any text it cannot read, including null or
            // empty, leaves Value null instead of throwing.
            Value = System.DateTime.TryParse(valToAssign, out date) ? date : null;
        }
    }

    /// <summary>
    /// A photo field: its value is the picture, Base64-encoded.
    /// </summary>
    public class DocGeneratorPhotoCaptureViewModel : DocGeneratorControlViewModel<string>
    {
        public override Common.DataType DataType => Common.DataType.Base64;

        public override string ValueString => Value;

        public override void AssignValue(string valToAssign)
        {
            Value = valToAssign;
        }
    }
}
