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
            model.Begin();

            Assert.False(model.IsValid);
            Assert.True(model.HasErrors);
            Assert.Equal("Name is required", model.GetErrors(nameof(CustomerModel.Name)).Cast<string>().Single());

            model.Name = "Alnolor";

            Assert.True(model.IsValid);
            Assert.False(model.HasErrors);
            Assert.Empty(model.GetErrors(nameof(CustomerModel.Name)).Cast<string>());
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
            RuleFor(x => x.Name).NotEmpty().WithMessage("Name is required");
        }
    }
}
