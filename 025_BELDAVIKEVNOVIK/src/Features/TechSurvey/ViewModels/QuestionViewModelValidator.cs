/*
 * A question is valid only when exactly one of its answers is checked, so zero or two checked
 * answers both fail.
 */
using System.Linq;
using FluentValidation;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey.ViewModels
{
    public class QuestionViewModelValidator : AbstractValidator<QuestionViewModel>
    {
		public QuestionViewModelValidator()
		{
            RuleFor(x => x.Answears).Must(models => models.Count(x => x.IsChecked) == 1);
		}

    }
}
