/*
 * Checks two validation bases from the MVVM library against FluentValidation validators declared
 * next to their models. CustomerModel derives from ValidatedViewModel and reports errors through
 * GetErrors and HasErrors once StartValidation has run. ContactModel derives from
 * ValidatedViewModelBase, calls InitValidation in its constructor and reports through the
 * IDataErrorInfo indexer. In both tests a setter raises OnPropertyChanged, and the assertions show
 * that the model is validated again after that change. Nothing here hands the validators to the
 * models.
 */
using System.Linq;
using BELDAVIK.Core.MVVM;
using FluentValidation;
using Xunit;

namespace DsmUtilities.Tests
{
    public class ValidationTemplateTests
    {
        [Fact]
        public void ModelWhoseValidatorRefusesAField_ReportsTheError_AndAValidModelReportsNone()
        {
            var model = new CustomerModel { Name = "" };
            // Begin calls StartValidation, and the empty name must be reported right after it,
            // before any property changes.
            model.Begin();

            Assert.False(model.IsValid);
            Assert.True(model.HasErrors);
            Assert.Equal("Name is required", model.GetErrors(nameof(CustomerModel.Name)).Cast<string>().Single());

            // Assigning through the setter raises OnPropertyChanged. After that the model must
            // report itself valid, with an empty error list for Name.
            model.Name = "Alnolor";

            Assert.True(model.IsValid);
            Assert.False(model.HasErrors);
            Assert.Empty(model.GetErrors(nameof(CustomerModel.Name)).Cast<string>());
        }
    }

    public class ValidationTemplateOnPropertyChangeTests
    {
        [Fact]
        public void ValidationTemplate_ReportsTheRefusedFieldThroughIDataErrorInfo_UntilItIsMended()
        {
            // Runs the shared set-up before the model's constructor calls InitValidation.
            TestEnvironment.Ensure();
            var model = new ContactModel();

            Assert.False(model.IsValid);
            Assert.Equal("Email is required", ((System.ComponentModel.IDataErrorInfo)model)[nameof(ContactModel.Email)]);

            model.Email = "tech@example.org";

            Assert.True(model.IsValid);
            // Once the field is mended, the indexer gives an empty string rather than null.
            Assert.Equal("", ((System.ComponentModel.IDataErrorInfo)model)[nameof(ContactModel.Email)]);
        }
    }

    public class ContactModel : BELDAVIK.Core.MVVM.Validation.ValidatedViewModelBase
    {
        private string _email;

        public ContactModel()
        {
            // Validation starts in the constructor, so a new model whose Email is null is already
            // invalid without any further call.
            InitValidation();
        }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged();
            }
        }
    }

    public class ContactModelValidator : AbstractValidator<ContactModel>
    {
        public ContactModelValidator()
        {
            // NotEmpty refuses null as well as empty text, so the unset Email of a new
            // ContactModel fails this rule.
            RuleFor(x => x.Email).NotEmpty().WithMessage("Email is required");
        }
    }

    public class CustomerModel : ValidatedViewModel
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        public void Begin()
        {
            StartValidation();
        }
    }

    public class CustomerModelValidator : AbstractValidator<CustomerModel>
    {
        public CustomerModelValidator()
        {
            // This message is the exact text the test expects from GetErrors for Name.
            RuleFor(x => x.Name).NotEmpty().WithMessage("Name is required");
        }
    }
}
