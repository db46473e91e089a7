/*
 * Validates a proposed ship-to contact with FluentValidation rules added on top of the
 * CustomerValidation base. The name, city and address must not be empty.
 */
using BELDAVIK.Customers.Legacy.Features.Edit;
using FluentValidation;

namespace BELDAVIK.EVNOVIK.Features.Contact
{
    /// <summary>
    /// Validation for creating a new shipto contact
    /// </summary>
    public class ShipToContactViewModelValidator : CustomerValidation<ShipToContactViewModel>
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public ShipToContactViewModelValidator()
        {
            RuleFor(x=>x.NameProposed)
                .NotEmpty();
            // Only the upper bound matters here. A 41-character name fails this rule, and an empty
            // name passes it but fails the rule above.
            RuleFor(x => x.NameProposed)
                .Length(0, 40);

            RuleFor(x => x.CityProposed)
                .NotEmpty();

            RuleFor(x => x.AddressProposed)
                .NotEmpty();
        }
    }
}
