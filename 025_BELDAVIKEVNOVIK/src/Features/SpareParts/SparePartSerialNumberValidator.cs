/*
 * Validates a spare part's serial number entry, but only when the entry is marked AddToAssignment.
 * Such an entry must be non-empty and unique among the flagged entries of its own spare part. Both
 * messages are translated once, when the validator is constructed.
 */
using BELDAVIK.EVNOVIK.Model;
using DSMUtilities.Localization;
using FluentValidation;
using System.Linq;

namespace BELDAVIK.EVNOVIK.Features.SpareParts
{
    public class SparePartSerialNumberValidator : AbstractValidator<SparePartSerialNumber>
    {
        public SparePartSerialNumberValidator()
        {
            RuleFor(x => x.SerialNumber).Must((number, s) =>
           {
               if (!string.IsNullOrEmpty(s) && number.AddToAssignment)
               {
                   if (number.SparePart?.SerialNumbers != null)
                   {
                       // The entry counts itself, so exactly one match means unique. For example,
                       // two flagged entries both holding "A1" give a count of 2, and both fail.
                       // With no parent part or no list, the rule passes.
                       return number
                        .SparePart?.SerialNumbers
                        .Where(x => x.AddToAssignment)
                        .Count(x => x.SerialNumber.Equals(s)) == 1;
                   }
               }
               return true;
           }).WithMessage(TranslationSupport.GetText("ASSIGNMENT_SPARE_PART_UNIQUE"));

            RuleFor(x => x.SerialNumber).NotEmpty().When(g => g.AddToAssignment).WithMessage(TranslationSupport.GetText("ASSIGNMENT_SPARE_PART_NOT_EMPTY"));
        }
    }
}
