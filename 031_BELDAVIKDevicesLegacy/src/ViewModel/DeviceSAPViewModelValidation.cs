/*
 * Declares the client-side rules that check a DeviceSAPViewModel before its data is accepted. The
 * constructor loads two regex patterns and one translated error message into fields first, and the
 * rules built afterwards take their values from those fields. Text fields get maximum lengths and
 * a shared syntax pattern, applied only when the field is non-empty. Date fields are compared with
 * the purchase date or the warranty start date, but only for new records with the second view
 * selected. A final rule requires a weighing configuration for weighing models unless the device
 * is out of territory.
 */
namespace BELDAVIK.Devices.Legacy.ViewModel
{
    using BELDAVIK.WPF.Core.Common;
    using BELDAVIK.WPF.Core.FormValidation;
    using FluentValidation;
    using VALTEMEX.Core; 
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System;
    using System.Linq;

    /// <summary>
    /// This Class Implements the Client Side View Validation For DeviceSAPViewModel
    /// </summary> 
    public class DeviceSAPViewModelValidation : DeviceValidation<DeviceSAPViewModel>
    {
        /// <summary>
        /// Pattern shared by every free-text Matches rule below; it is read once when each rule is
        /// built, so a later change to this field does not affect rules already created.
        /// </summary>
        private string DeviceValidationExpression;
        /// <summary>
        /// This Variable Handles the Device Validation Syntax Regex Access Message
        /// </summary>
        private string DeviceSAPValidationRegexMsg;
        /// <summary>
        /// Pattern used only by the second IpAddress rule, which runs after the custom address
        /// check has already passed.
        /// </summary>
        private string IPv4ValidationRegex;

        /// <summary>
        /// This Class Implements the constructor of view Model
        /// </summary>
        public DeviceSAPViewModelValidation()
        {

            // Assign the Regex Pattern from Message and Framework Dictionaries
            this.DeviceValidationExpression = RegexValidationExpression.SAPAttributeRegexExpression;
            // The translated message is fetched once, here, and attached to the syntax rules, so
            // it keeps the text returned at construction time. It must be assigned before the
            // rules below capture it.
            this.DeviceSAPValidationRegexMsg = TranslationDictionary.GetText("MESSAGE_PROPERTY_INCORRECT_SYNTAX");
            // Assigned before the IpAddress rules are declared, because Matches receives the
            // pattern's value at the moment the rule is created.
            this.IPv4ValidationRegex = RegexValidationExpression.IPv4ValidationRegex;
            // Set Validation Rules for Building 
            this.RuleFor(x => x.Building).Length(0, 20);

            // Set Validation Rules for Floor 
            this.RuleFor(x => x.Floor).Length(0, 10);

            // Set Validation Rules for Room 
            this.RuleFor(x => x.Room).Length(0, 10);

            // Set Validation Rules for  Cost Center
            this.RuleFor(x => x.CustomerCostCenter).Length(0, 12);

            // Set Validation Rules for  IP Address
            this.RuleFor(x => x.IpAddress).Length(0, 40);

            // Set Validation Rules for Reference Product Description
            this.RuleFor(x => x.ReferenceProductDescription).Length(0, 40);

            // Set Validation Rules for System Number Field.
            this.RuleFor(x => x.SystemRegistrationNumber).Length(0, 20);

            // Set Validation Rules for Environmental Factors
            this.RuleFor(x => x.EnvironmentalFactors)
                .Must((efs) =>
                    {
                        // Each environmental factor code must be exactly two characters long; a
                        // single code of any other length fails the whole collection. An empty
                        // collection passes, since All returns true when there are no items.
                        return efs.All(ef => ef.Code.Length == 2);
                    });

            // Set Validation Rules for StickerId
            this.RuleFor(x => x.StickerId).Length(0, 32);

            #region InstallDate

            // Create Validation for Install Date.
            this.RuleFor(x => x.InstallDate)
                .Must((vm, instDate) =>
                    {
                        // Reading Value is only valid because the When clause below runs first and
                        // confirms that both dates are present. Using >= means an install date on
                        // the same day as the purchase passes.
                        return instDate.Value >= vm.PurchaseDate.Value;
                    })
                .When(vm =>
                    {

                        // The nested checks return true only when all four conditions hold: the
                        // second view is selected, both dates have values, and the record is new.
                        // Editing an existing device therefore skips this comparison entirely.
                        if (vm.IsView2Selected)
                        {
                            if (vm.InstallDate.HasValue)
                            {
                                if (vm.PurchaseDate.HasValue)
                                {
                                    return vm.IsNew;
                                }
                            }
                        }
                        return false;
                    });

            #endregion InstallDate


            #region WarrantyStartDate

            // Create Validation for Warranty Start Date.
            this.RuleFor(x => x.WarrantyStartDate)
                .Must((vm, startDate) =>
                    {
                        // Same pattern as the install date: the warranty may start on the purchase
                        // day or later. The When guard ensures both values exist before Value is
                        // read.
                        return startDate.Value >= vm.PurchaseDate.Value;
                    })
                .When(vm =>
                    {

                        if (vm.IsView2Selected)
                        {
                            if (vm.WarrantyStartDate.HasValue)
                            {
                                if (vm.PurchaseDate.HasValue)
                                {
                                    return vm.IsNew;
                                }
                            }
                        }
                        return false;
                    });

            #endregion WarrantyStartDate

            #region WarrantyEndDate

            // Create Validation for Warranty End Date against Warranty Start Date.
            this.RuleFor(x => x.WarrantyEndDate)
                .Must((vm, endDate) =>
                {
                    // The first of two independent rules on the same property. Each one adds its
                    // own error, so an end date earlier than both the start date and the purchase
                    // date reports twice.
                    return endDate.Value >= vm.WarrantyStartDate.Value;
                })
                .When(vm =>
                {

                    if (vm.IsView2Selected)
                    {
                        if (vm.WarrantyEndDate.HasValue)
                        {
                            if (vm.WarrantyStartDate.HasValue)
                            {
                                return vm.IsNew;
                            }
                        }
                    }
                    return false;
                });

            // Create Validation for Warranty End Date against Purchase Date.
            this.RuleFor(x => x.WarrantyEndDate)
                .Must((vm, endDate) =>
                {
                    // Second comparison for the end date, guarded separately. It still runs when
                    // WarrantyStartDate is empty, as long as PurchaseDate has a value.
                    return endDate.Value >= vm.PurchaseDate.Value;
                })
                .When(vm =>
                {

                    if (vm.IsView2Selected)
                    {
                        if (vm.WarrantyEndDate.HasValue)
                        {
                            if (vm.PurchaseDate.HasValue)
                            {
                                return vm.IsNew;
                            }
                        }
                    }
                    return false;
                });
            #endregion WarrantyEndDate

            #region OutOfServiceDate

            // Create Validation for Out-Of-Service Date.
            this.RuleFor(x => x.OutOfServiceDate)
                .Must((vm, outDate) =>
                {
                    // Strict > unlike the other date rules: an out-of-service date equal to the
                    // purchase date fails, while one day later passes.
                    return outDate.Value > vm.PurchaseDate.Value;
                })
                .When(vm =>
                {

                    if (vm.IsView2Selected)
                    {
                        if (vm.OutOfServiceDate.HasValue)
                        {
                            if (vm.PurchaseDate.HasValue)
                            {
                                return vm.IsNew;
                            }
                        }
                    }
                    return false;
                });

            #endregion Out-Of-Service Date

            #region  REGEX Rules

            // Building Regex Validation
            this.RuleFor(x => x.Building)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.Building != null && x.Building.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // Floor Regex Validation
            this.RuleFor(x => x.Floor)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.Floor != null && x.Floor.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // Room Regex Validation
            this.RuleFor(x => x.Room)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.Room != null && x.Room.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // Location Notes Regex Validation 
            this.RuleFor(x => x.LocationNotes)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.LocationNotes != null && x.LocationNotes.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // Asset Number Regex Validation
            this.RuleFor(x => x.AssetNumber)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.AssetNumber != null && x.AssetNumber.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // Customer Cost Center Number Regex Validation
            this.RuleFor(x => x.CustomerCostCenter)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.CustomerCostCenter != null && x.CustomerCostCenter.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            #region IPv4 Regex Validation - IP Address Check Required
            // The string extension IsValidIpAddress decides validity here, and its failure shows
            // the shared syntax message. Null or empty addresses skip the check, so the field
            // remains optional.
            this.RuleFor(x => x.IpAddress)
                .Must(x => x.IsValidIpAddress())
                .When(x => x.IpAddress != null && x.IpAddress.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // Note: Setting Second Rule for Same Property 
            //       in order to make sure individual logic for regex
            //       is not fired when no value is specified.
            // IPv4 Regex Validation
            this.RuleFor(x => x.IpAddress)
                .Matches(this.IPv4ValidationRegex)
                .When(y => y.IpAddress != null && y.IpAddress.Length > 0 && y.IpAddress.IsValidIpAddress());
                


            #endregion

            // Department Name Regex Validation
            this.RuleFor(x => x.DepartmentName)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.DepartmentName != null && x.DepartmentName.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // System Name Regex Validation
            this.RuleFor(x => x.SystemName)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.SystemName != null && x.SystemName.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // Software Version Validation
            this.RuleFor(x => x.SoftwareVersion)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.SoftwareVersion != null && x.SoftwareVersion.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // Configuration Notes Validation
            this.RuleFor(x => x.ConfigurationNotes)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.ConfigurationNotes != null && x.ConfigurationNotes.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // Alternate Asset ID Regex Validation
            this.RuleFor(x => x.AlternateAssetID)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.AlternateAssetID != null && x.AlternateAssetID.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // System Registration Number Regex Validation
            this.RuleFor(x => x.SystemRegistrationNumber)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.SystemRegistrationNumber != null && x.SystemRegistrationNumber.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // IObject Note 1 Validation
            this.RuleFor(x => x.iObjectNote1)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.IsView2Selected && x.iObjectNote1 != null && x.iObjectNote1.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // IObject Note 2 Validation
            this.RuleFor(x => x.iObjectNote2)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.IsView2Selected && x.iObjectNote2 != null && x.iObjectNote2.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);

            // IObject Note 3 Validation
            this.RuleFor(x => x.iObjectNote3)
                .Matches(this.DeviceValidationExpression)
                .When(x => x.IsView2Selected && x.iObjectNote3 != null && x.iObjectNote3.Length > 0)
                .WithMessage(this.DeviceSAPValidationRegexMsg);
            #endregion

          
            // Requires the model to have a weighing configuration. This applies only to models
            // whose type name is exactly "Weighing", an ordinal and case-sensitive string
            // comparison, and only when the device is not out of territory.
            this.RuleFor(x => x.ModelHasWeighingConfiguration)
                .Equal(true)
                .When(x =>
                {
                    // A missing ModelType makes the condition false, so the rule is skipped rather
                    // than failing.
                    if (x.ModelType != null && x.ModelType.ModelType.Name == "Weighing")
                    {
                        // Out-of-territory devices are exempt even when the model is a weighing
                        // type.
                        if(x.IsOutOfTerritory)
                        {
                            return false; // No Validation From OOT
                        }

                        return true;
                    }
                    return false;
                });

        }
    }
}
