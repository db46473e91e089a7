/*
 * Edits the maintenance and service-note fields of one DeviceDetails object. Each property reads
 * and writes that object directly, so changes land in the caller's instance immediately.
 * RefreshMaintenance stamps the current local time and the current user's name. The validator
 * allows each note to be empty or to contain none of | " tab, CR or LF.
 */
using System.Windows.Input;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Dto;
using System;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.MVVM;
using FluentValidation;
using DSMUtilities;
using Common = BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.Devices.Features.Edit
{
    public class DeviceServiceInfoViewModel : ValidatedViewModel
    {
        /// <summary>
        /// This is the caller's object; it is not copied, and every setter writes into it.
        /// </summary>
        private readonly DeviceDetails _details;

        public DeviceServiceInfoViewModel(DeviceDetails details)
        {
            _details = details;
            RefreshMaintenance = new Command(() =>
            {
                // DateTime.Now is local time. Both assignments go through the property setters, so
                // each raises its own change notification.
                LastMaintenanceDate = DateTime.Now;
                UserInformation userInformation = Utilities.GetUserInformation();
                // The name is first name, a space, then last name, as in "Ana" and "Reyes" giving
                // "Ana Reyes".
                LastMaintenanceTechnician = userInformation.FirstName + " " + userInformation.LastName;
            });

            StartValidationAsync();
        }

        public ICommand RefreshMaintenance { get; }

        public DateTime? LastMaintenanceDate
        {
            get => _details.LastMaintenanceDate;
            set
            {
                // The setter compares with the stored value via the getter, so assigning the same
                // date raises no notification.
                if (Nullable.Equals(LastMaintenanceDate, value))
                {
                    return;
                }

                _details.LastMaintenanceDate = value;
                OnPropertyChanged("LastMaintenanceDate");
            }
        }

        public string LastMaintenanceTechnician
        {
            get => _details.LastMaintenanceTechnician;
            set
            {
                // Strings are compared ordinally, so a change in letter case alone is still a
                // change and gets stored.
                if (string.Equals(LastMaintenanceTechnician, value, StringComparison.Ordinal))
                {
                    return;
                }

                _details.LastMaintenanceTechnician = value;
                OnPropertyChanged("LastMaintenanceTechnician");
            }
        }

        public string ServiceNote1
        {
            get => _details.ServiceNote1;
            set
            {
                if (string.Equals(ServiceNote1, value, StringComparison.Ordinal))
                {
                    return;
                }

                _details.ServiceNote1 = value;
                OnPropertyChanged("ServiceNote1");
            }
        }

        public string ServiceNote2
        {
            get => _details.ServiceNote2;
            set
            {
                if (string.Equals(ServiceNote2, value, StringComparison.Ordinal))
                {
                    return;
                }

                _details.ServiceNote2 = value;
                OnPropertyChanged("ServiceNote2");
            }
        }

        public string ServiceNote3
        {
            get => _details.ServiceNote3;
            set
            {
                if (string.Equals(ServiceNote3, value, StringComparison.Ordinal))
                {
                    return;
                }

                _details.ServiceNote3 = value;
                OnPropertyChanged("ServiceNote3");
            }
        }
    }

    public class DeviceServiceInfoViewModelValidator : AbstractValidator<DeviceServiceInfoViewModel>
    {
        public DeviceServiceInfoViewModelValidator()
        {
            // The first alternative, ^\z, accepts an empty note. Otherwise the note needs one or
            // more characters and none of | " tab, CR or LF; \z rejects a trailing newline.
            RuleFor(x => x.ServiceNote1)
                .Matches(@"^\z|^[^|""\t\r\n]+\z")
                .WithMessage(Common.TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"));
            RuleFor(x => x.ServiceNote2)
                .Matches(@"^\z|^[^|""\t\r\n]+\z")
                .WithMessage(Common.TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"));
            RuleFor(x => x.ServiceNote3)
                .Matches(@"^\z|^[^|""\t\r\n]+\z")
                .WithMessage(Common.TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"));
        }
    }
}
