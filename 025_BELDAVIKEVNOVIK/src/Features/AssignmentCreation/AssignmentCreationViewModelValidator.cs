/*
 * Defines the validation rules for the creation form: the order number must be exactly 10 digits
 * and the assignment suffix 3 or 4 digits.
 */
using FluentValidation;

namespace BELDAVIK.EVNOVIK.Features.AssignmentCreation
{
    public class AssignmentCreationViewModelValidator : AbstractValidator<AssignmentCreationViewModel>
    {
        public AssignmentCreationViewModelValidator()
        {
            RuleFor(x => x.ServiceOrderId)
                .NotEmpty()
                .Matches("^([\\d]{10})$");

            RuleFor(x => x.ServiceAssignmentId2)
                .NotEmpty()
                .Matches("^([\\d]{3,4})$");
        }
    }
}
