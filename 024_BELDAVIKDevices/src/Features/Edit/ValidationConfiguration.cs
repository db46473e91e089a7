/*
 * Defines FluentValidation rules for a device edit form, plus a lifecycle view model that exposes
 * a device DTO's dates for binding. DeviceViewModelValidator checks required fields, maximum
 * lengths and allowed characters. For a new device it also asks IDeviceService whether the serial
 * number already exists at the chosen customer location. DeviceLifeCycleViewModel writes its date
 * setters straight into the wrapped DeviceDetails and raises change notifications.
 * DeviceLifeCycleViewModelValidator rejects install and out-of-service dates that fall before the
 * purchase date.
 */
using BELDAVIK.Devices.Features.Model;
using BELDAVIK.Devices.Service;
using BELDAVIK.WPF.Core.FormValidation;
using DSMUtilities.Localization;
using FluentValidation;
using System;
using BELDAVIK.WPF.Core.Common;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.Devices.Features.Edit
{
    public class DeviceViewModelValidator : AbstractValidator<DeviceViewModel>
    {
        /// <summary>
        /// Resolved once per validator instance in the constructor; the uniqueness rule below
        /// depends on it.
        /// </summary>
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// Delegates the duplicate check to the device service, so the serial number is checked
        /// against the given customer location and not against every device.
        /// </summary>
        private bool SerialNumberExists(string sn, string customerLocationNumber)
        {
            return _deviceService.DeviceExists(sn, customerLocationNumber);
        }

        public DeviceViewModelValidator()
        {
            // Taken from the global service locator, so a registration for IDeviceService must
            // exist before any instance of this validator is created.
            _deviceService = ServiceLocator.Current.GetInstance<IDeviceService>();

            // These two required checks always run, whether or not the device is new.
            RuleFor(x => x.DisplayedCustomerLocationNumber).NotEmpty().WithName(TranslationDictionary.GetText("CUSTOMER_LOCATIONNUMBER"));
            RuleFor(x => x.SerialNumber).NotEmpty().WithName(TranslationDictionary.GetText("DEVICE_SN"));

            // When applies to both Length and Matches, so an existing device's serial number is
            // never length- or character-checked. An empty value is skipped here because the
            // NotEmpty rule above already reports it.
            RuleFor(x => x.SerialNumber).Length(0, 40)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 40))
                .Matches(RegexValidationExpression.DeviceSerialNumberRegexExpression)
                .WithMessage(TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .When(x => !string.IsNullOrEmpty(x.SerialNumber) && x.IsNew);
            // Calls the service on each validation pass. The call is skipped when either value is
            // empty, because a lookup with a missing location or serial number cannot decide
            // uniqueness.
            RuleFor(x => x.SerialNumber).Must((vm, sn) => !SerialNumberExists(sn, vm.DisplayedCustomerLocationNumber))
                .WithMessage((TranslationDictionary.GetText("VALIDATION_SERIAL_NUMBER_EXIST")))
                .When(x => !string.IsNullOrEmpty(x.SerialNumber) && !string.IsNullOrEmpty(x.DisplayedCustomerLocationNumber) && x.IsNew);

            // Model type, manufacturer and model name are required for new devices and for
            // existing devices in territory. An existing out-of-territory device may leave them
            // blank.
            RuleFor(x => x.ModelType)
                .NotNull()
                .When(x => x.IsNew || !x.IsOutOfTerritory)
                .WithName(TranslationDictionary.GetText("MODEL_TYPE"));

            RuleFor(x => x.EnteredManufacturerName)
                .NotEmpty()
                .When(x => x.IsNew || !x.IsOutOfTerritory)
                .WithName(TranslationDictionary.GetText("MANUFACTURER_NAME"));

            // The trailing When covers both Length and NotEmpty, so an existing out-of-territory
            // device skips the 40-character limit as well.
            RuleFor(x => x.EnteredModelName).Length(0, 40)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 40))                
                .NotEmpty()
                .When(x => x.IsNew || !x.IsOutOfTerritory)
                .WithName(TranslationDictionary.GetText("MODEL_NAME"));
            
            // The location and asset fields below share one pattern: a per-field maximum length
            // and the SAP attribute character pattern, checked only when the field has a value, so
            // blank values pass.
            RuleFor(x => x.Building).Length(0, 20)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 20))
                .Matches(RegexValidationExpression.SAPAttributeRegexExpression)
                .WithMessage(TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .When(x => !string.IsNullOrEmpty(x.Building));

            RuleFor(x => x.Floor).Length(0, 10)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 10))
                .Matches(RegexValidationExpression.SAPAttributeRegexExpression)
                .WithMessage(TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .When(x => !string.IsNullOrEmpty(x.Floor));

            RuleFor(x => x.Room).Length(0, 10)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 10))
                .Matches(RegexValidationExpression.SAPAttributeRegexExpression)
                .WithMessage(TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .When(x => !string.IsNullOrEmpty(x.Room));

            RuleFor(x => x.LocationNotes).Length(0, 60)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 60))
                .Matches(RegexValidationExpression.SAPAttributeRegexExpression)
                .WithMessage(TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .When(x => !string.IsNullOrEmpty(x.LocationNotes));

            RuleFor(x => x.AssetNumber).Length(0, 40)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 40))
                .Matches(RegexValidationExpression.SAPAttributeRegexExpression)
                .WithMessage(TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .When(x => !string.IsNullOrEmpty(x.AssetNumber));

            RuleFor(x => x.AlternateAssetID).Length(0, 25)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 25))
                .Matches(RegexValidationExpression.SAPAttributeRegexExpression)
                .WithMessage(TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .When(x => !string.IsNullOrEmpty(x.AlternateAssetID));

            RuleFor(x => x.DepartmentName).Length(0, 40)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 40))
                .Matches(RegexValidationExpression.SAPAttributeRegexExpression)
                .WithMessage(TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .When(x => !string.IsNullOrEmpty(x.DepartmentName));

            RuleFor(x => x.SystemName).Length(0, 40)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 40))
                .Matches(RegexValidationExpression.SAPAttributeRegexExpression)
                .WithMessage(TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .When(x => !string.IsNullOrEmpty(x.SystemName));

            // The sticker ID gets a 32-character limit but no character pattern, unlike the fields
            // above.
            RuleFor(x => x.StickerId).Length(0, 32)
                .WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_MAX_LENGTH"), 32))                            
                .When(x => !string.IsNullOrEmpty(x.StickerId));

        }
    }

    /// <summary>
    /// Wraps a DeviceDetails DTO without copying it, so edits made through these properties change
    /// the caller's object directly.
    /// </summary>
    public class DeviceLifeCycleViewModel : BELDAVIK.Core.MVVM.ValidatedViewModel
    {
        private readonly BELDAVIK.Devices.Dto.DeviceDetails _details;

        public DeviceLifeCycleViewModel(BELDAVIK.Devices.Dto.DeviceDetails details, bool isNew = false)
        {
            IsNew = isNew;
            _details = details;
            // The property getters read _details, so it is assigned before validation starts on
            // this line.
            this.StartValidationAsync();
        }

        public bool IsNew { get; }

        public DateTime? PurchaseDate
        {
            get { return _details.PurchaseDate; }
            set
            {
                // The lifted nullable comparison treats two nulls as equal, so clearing an already
                // empty date returns early and raises no notification.
                if (PurchaseDate == value)
                    return;

                _details.PurchaseDate = value;

                OnPropertyChanged(nameof(PurchaseDate));
            }
        }
        public DateTime? InstallDate
        {
            get { return _details.InstallDate; }
            set
            {
                if (InstallDate == value)
                    return;

                _details.InstallDate = value;

                OnPropertyChanged(nameof(InstallDate));
            }
        }
        /// <summary>
        /// Formats with the current culture's short date pattern and returns an empty string
        /// instead of null, so a missing warranty date binds as blank text.
        /// </summary>
        public string WarrantyStartDate => _details.WarrantyStartDate?.ToString("d", System.Globalization.DateTimeFormatInfo.CurrentInfo) ?? "";
        public string WarrantyEndDate => _details.WarrantyEndDate?.ToString("d", System.Globalization.DateTimeFormatInfo.CurrentInfo) ?? "";
        public DateTime? OutOfServiceDate
        {
            get { return _details.OutOfServiceDate; }
            set
            {
                if (OutOfServiceDate == value)
                    return;

                _details.OutOfServiceDate = value;

                OnPropertyChanged(nameof(OutOfServiceDate));
            }
        }        
    }

    /// <summary>
    /// Each rule runs only when both dates in the comparison are set. A missing date is never
    /// flagged here.
    /// </summary>
    public class DeviceLifeCycleViewModelValidator : AbstractValidator<DeviceLifeCycleViewModel>
    {
        public DeviceLifeCycleViewModelValidator()
        {
            // Installing on the purchase day passes because equality is allowed.
            RuleFor(x => x.InstallDate)
                .GreaterThanOrEqualTo(x => x.PurchaseDate)
                .When(vm => vm.InstallDate.HasValue && vm.PurchaseDate.HasValue);
            // Strictly greater: an out-of-service date on the same day as the purchase date fails,
            // while the install rule above accepts the same day.
            RuleFor(x => x.OutOfServiceDate)
                .GreaterThan(x => x.PurchaseDate)
                .When(vm => vm.OutOfServiceDate.HasValue && vm.PurchaseDate.HasValue);
        }
    }
}
