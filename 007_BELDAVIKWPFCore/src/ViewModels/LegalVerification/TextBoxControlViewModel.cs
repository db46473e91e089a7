/*
 * Text control with a validator that needs a value when Required is true and always caps the text
 * at 40 characters.
 */
using FluentValidation;
using VALTEMEX.WPF.Core.Attributes;
using VALTEMEX.WPF.Core.Common;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Core.ViewModels.LegalVerification.Base;

namespace BELDAVIK.WPF.Core.ViewModels.LegalVerification
{
    public class TextBoxControlViewModel : ControlViewModel<string>
    {
    }
    public class TextBoxControlViewModelValidation : AbstractValidator<TextBoxControlViewModel>
    {
        private string TextBoxNotNullMsg;
        private string TextBoxMaxLenMsg;

        public TextBoxControlViewModelValidation()
        {
            TextBoxNotNullMsg = TranslationDictionary.GetText("LEGALVERIFICATION_TEXTBOX_REQUIRED");
            TextBoxMaxLenMsg = TranslationDictionary.GetText("LEGALVERIFICATION_TEXTBOXMAXLENGTH");

            RuleFor(x => x.Value).NotEmpty().When(x => x.Required).WithMessage(TextBoxNotNullMsg);
            // The length rule runs whether or not Required is set. The limit 40 is also formatted
            // into the message, so a 41-character value fails with that number shown.
            RuleFor(x => x.Value).Length(0, 40).WithMessage(string.Format(TextBoxMaxLenMsg, 40));
        }
    }
}
