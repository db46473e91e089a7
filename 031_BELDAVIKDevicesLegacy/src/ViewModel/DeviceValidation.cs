/*
 * Builds the FluentValidation rule set shared by device view model validators. All rules are
 * registered once in the constructor and evaluated by the framework against a DeviceViewModel
 * subtype. Base fields are always checked, and weighing fields are checked only when
 * ModelHasWeighingConfiguration is true. Serial number syntax and duplicate checks apply only to
 * new devices. Configuration sub-models are passed to a type-specific validator chosen from their
 * runtime type.
 */
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Core.FormValidation;
using BELDAVIK.Devices.Legacy.Dto;

using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

using System.Linq.Expressions;


namespace BELDAVIK.Devices.Legacy.ViewModel
{
    /// <summary>
    /// Abstract with a protected constructor, so a concrete subclass must be created for each view
    /// model type; the subclass inherits every rule below.
    /// </summary>
    public abstract class DeviceValidation <T> : AbstractValidator<T> where T : DeviceViewModel
    {

        /// <summary>
        /// Field initializers run before the constructor body, so these patterns and translated
        /// messages are already set when the rules capture them.
        /// </summary>
        private string SerialNumberRegex = RegexValidationExpression.DeviceSerialNumberRegexExpression;
        private string DeviceValidationExpression = RegexValidationExpression.SAPAttributeRegexExpression;
        private string DeviceValidationRegexMsg = TranslationDictionary.GetText("MESSAGE_PROPERTY_INCORRECT_SYNTAX");
        private string DeviceExistsValidationMsg = TranslationDictionary.GetText("MSGBOX_DEVICE_DUPLICATEID");

        protected DeviceValidation()
        {
            RuleFor(x => x.Customer).NotNull();
            RuleFor(x => x.ModelType).NotNull();

            // Must repeats the null test because, by default, a failing NotNull does not stop the
            // chain. A non-null entry with Rejected status therefore fails only the Must check.
            RuleFor(x => x.Manufacturer).NotNull().Must(x => x != null && x.Status != Status.Rejected);
            RuleFor(x => x.Model).NotNull().Must(x => x != null && x.Status != Status.Rejected);

            RuleFor(x => x.SerialNumber).Length(1, 40);
            RuleFor(x => x.LocationNotes).Length(0, 60);
            RuleFor(x => x.AssetNumber).Length(0, 40);

            // Ranges selects how many capacity/division pairs are required. For example, Ranges =
            // 2 checks Capacity1, Capacity2, D1 and D2 and skips 3 and 4. AllValidators applies
            // the When condition to every validator in the chain.
            RuleFor(x => x.Capacity1).Must((device, value) => value > 0M).When(device => device.Ranges >= 1 && device.ModelHasWeighingConfiguration, ApplyConditionTo.AllValidators);
            RuleFor(x => x.Capacity2).Must((device, value) => value.HasValue && value > 0M).When(device => device.Ranges >= 2 && device.ModelHasWeighingConfiguration, ApplyConditionTo.AllValidators);
            RuleFor(x => x.Capacity3).Must((device, value) => value.HasValue && value > 0M).When(device => device.Ranges >= 3 && device.ModelHasWeighingConfiguration, ApplyConditionTo.AllValidators);
            RuleFor(x => x.Capacity4).Must((device, value) => value.HasValue && value > 0M).When(device => device.Ranges >= 4 && device.ModelHasWeighingConfiguration, ApplyConditionTo.AllValidators);

            RuleFor(x => x.D1).Must((device, value) => value > 0M).When(device => device.Ranges >= 1 && device.ModelHasWeighingConfiguration, ApplyConditionTo.AllValidators);
            RuleFor(x => x.D2).Must((device, value) => value.HasValue && value > 0M).When(device => device.Ranges >= 2 && device.ModelHasWeighingConfiguration, ApplyConditionTo.AllValidators);
            RuleFor(x => x.D3).Must((device, value) => value.HasValue && value > 0M).When(device => device.Ranges >= 3 && device.ModelHasWeighingConfiguration, ApplyConditionTo.AllValidators);
            RuleFor(x => x.D4).Must((device, value) => value.HasValue && value > 0M).When(device => device.Ranges >= 4 && device.ModelHasWeighingConfiguration, ApplyConditionTo.AllValidators);

            // A null Ranges fails NotNull, and the lifted comparison with null is false, so Must
            // fails as well.
            RuleFor(x => x.Ranges).NotNull().Must(x => x > 0).When(y => y.ModelHasWeighingConfiguration);

            RuleFor(x => x.InstrumentType).NotNull().When(y => y.ModelHasWeighingConfiguration);
            RuleFor(x => x.Class).NotNull().When(y => y.ModelHasWeighingConfiguration);
            RuleFor(x => x.UnitOfMeasure).NotNull().When(y => y.ModelHasWeighingConfiguration);

            RuleFor(x => x.AlternateAssetID).Length(0, 25);

            RuleFor(x => x.SerialNumber).Matches(SerialNumberRegex).When(x => x.IsNew).WithMessage(DeviceValidationRegexMsg);
            // The serial value is ignored here; the result depends only on the DeviceExists flag
            // of the view model.
            RuleFor(x => x.SerialNumber).Must((vm, s) => !vm.DeviceExists).When(x => x.IsNew).WithMessage(DeviceExistsValidationMsg);

            // Empty or null location fields skip the pattern check, so leaving them blank is
            // accepted.
            RuleFor(x => x.Building).Matches(DeviceValidationExpression).When(x => x.Building != null && x.Building.Length > 0).WithMessage(DeviceValidationRegexMsg);
            RuleFor(x => x.Floor).Matches(DeviceValidationExpression).When(x => x.Floor != null && x.Floor.Length > 0).WithMessage(DeviceValidationRegexMsg);
            RuleFor(x => x.Room).Matches(DeviceValidationExpression).When(x => x.Room != null && x.Room.Length > 0).WithMessage(DeviceValidationRegexMsg);
            RuleFor(x => x.LocationNotes).Matches(DeviceValidationExpression).When(x => x.LocationNotes != null && x.LocationNotes.Length > 0).WithMessage(DeviceValidationRegexMsg);
            RuleFor(x => x.AlternateAssetID).Matches(DeviceValidationExpression).When(x => x.AlternateAssetID != null && x.AlternateAssetID.Length > 0).WithMessage(DeviceValidationRegexMsg);
            RuleFor(x => x.AssetNumber).Matches(DeviceValidationExpression).When(x => x.AssetNumber != null && x.AssetNumber.Length > 0).WithMessage(DeviceValidationRegexMsg);
            // The As cast yields null for other configuration types, and the When condition keeps
            // the child validator from running in that case.
            RuleFor(x => x.ConfigurationViewModel as DeviceDimensioningViewModel).SetValidator(new DeviceDimensioningConfigurationValidation()).When(x => x.ConfigurationViewModel is DeviceDimensioningViewModel);
            RuleFor(x => x.ConfigurationViewModel as DeviceBarcodeViewModel).SetValidator(new DeviceBarcodeConfigurationValidation()).When(x => x.ConfigurationViewModel is DeviceBarcodeViewModel);

        }


      


    }
}
