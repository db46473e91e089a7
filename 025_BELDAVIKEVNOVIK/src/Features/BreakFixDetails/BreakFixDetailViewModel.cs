/*
 * Backs a break-fix editing form for one serviced device. It wraps the device's BreakFixDetail,
 * turns the stored cause, repair and component codes into entries of the sorted reference lists,
 * and converts labor time between hours and a DateTime. Each user edit writes straight into the
 * detail object, marks the shared WorkConfirmation as changed and re-raises IsValid. The validator
 * at the end checks the same properties, but only when the device has a break-fix service that was
 * worked. While the view model is disabled, IsValid reports true whatever the fields hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Features.ServicedDevices;
using BELDAVIK.EVNOVIK.Model;
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using DSMUtilities;
using DSMUtilities.ServiceTool;
using BELDAVIK.WPF;
using DSMUtilities.Localization;

namespace BELDAVIK.EVNOVIK.Features.BreakFixDetails
{
    public class BreakFixDetailViewModel : ValidatedViewModel
    {
        /// <summary>
        /// The validator reads this field's Services to decide whether any of its rules apply.
        /// </summary>
        public readonly ServicedDevice ServicedDevice;
        /// <summary>
        /// Taken from the device view model; each setter below that stores an edit flags it as
        /// changed.
        /// </summary>
        readonly WorkConfirmation _confirmation;

        #region backing fields
        BreakFixDetail _breakFixDetail;
        IEnumerable<IBreakFixComponent> _breakFixComponents;
        IEnumerable<IBreakFixCause> _breakFixCauses;
        IEnumerable<IBreakFixRepair> _breakFixRepairs;
        #endregion

        public BreakFixDetailViewModel(ServicedDeviceViewModel servicedDeviceVm)
        {
            ServicedDevice = servicedDeviceVm.ServicedDevice;
            // When the device has no detail yet, a new BreakFixDetail is created here; the
            // device's own property is left as it is.
            BreakFixDetail = ServicedDevice.BreakFixDetail ?? new BreakFixDetail();
            // The serial number is copied from the device on every construction, overwriting
            // whatever the detail held.
            BreakFixDetail.DeviceSerialNumber = ServicedDevice.Details.SerialNumber;
            // The lists are sorted by Code, and the selection getters below search these lists to
            // find the current entry.
            BreakFixComponents = ReferenceData.Instance.BreakFixComponents.OrderBy(x => x.Code);
            BreakFixCauses = ReferenceData.Instance.BreakFixCauses.OrderBy(x => x.Code);
            BreakFixRepairs = ReferenceData.Instance.BreakFixRepairs.OrderBy(x => x.Code);
            // Devices without a break-fix start disabled, which makes IsValid true regardless of
            // field contents.
            IsDisabled = !servicedDeviceVm.HasBreakFix;

            _confirmation = servicedDeviceVm.Confirmation;

            InitValidation();
        }

        #region properties

        /// <summary>
        /// Because the  validation rules makes it impossible for the user to fill in bare minimum to be able to continue 
        /// I turn validation off.
        /// Might not be a good design or the best solution. It is a workaround this time.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // While disabled, the base validation result is not consulted at all.
                return IsDisabled || base.IsValid;
            }
        }

        public BreakFixDetail BreakFixDetail
        {
            get { return _breakFixDetail; }
            // The five wrapper properties all read through this object, so each is re-raised when
            // it is replaced; assigning the same reference does nothing.
            set
            {
                if (_breakFixDetail == value) return;
                _breakFixDetail = value;
                RaisePropertyChanged("CauseCode");
                RaisePropertyChanged("RepairCode");
                RaisePropertyChanged("ComponentCode");
                RaisePropertyChanged("Notes");
                RaisePropertyChanged("LaborTime");
                RaisePropertyChanged("BreakFixDetail");
            }
        }

        public IEnumerable<IBreakFixComponent> BreakFixComponents
        {
            get { return _breakFixComponents; }
            // Replacing the list can change which entry ComponentCode finds for the stored code,
            // hence the extra notification.
            set
            {
                if (_breakFixComponents == value) return;
                _breakFixComponents = value;
                RaisePropertyChanged("ComponentCode");
                RaisePropertyChanged("BreakFixComponents");
            }
        }

        public IEnumerable<IBreakFixCause> BreakFixCauses
        {
            get { return _breakFixCauses; }
            // Same pattern: CauseCode depends on this list, so it is notified with it.
            set
            {
                if (_breakFixCauses == value) return;
                _breakFixCauses = value;

                RaisePropertyChanged("CauseCode");
                RaisePropertyChanged("BreakFixCauses");
            }
        }

        public IEnumerable<IBreakFixRepair> BreakFixRepairs
        {
            get { return _breakFixRepairs; }
            set
            {
                if (_breakFixRepairs == value) return;
                _breakFixRepairs = value;
                RaisePropertyChanged("RepairCode");
                RaisePropertyChanged("BreakFixRepairs");
            }
        }

        public IBreakFixCause CauseCode
        {
            // Returns the list entry whose Code equals the stored code, or null when the code is
            // unset or not in the list.
            get { return BreakFixCauses.FirstOrDefault(b => b.Code == BreakFixDetail.CauseCode); }
            set
            {
                if (CauseCode == value) return;
                // Only the code is stored, so value must be non-null; IsValid is re-raised so the
                // form re-checks validity after the edit.
                BreakFixDetail.CauseCode = value.Code;
                _confirmation.IsChanged = true;
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged("CauseCode");
            }
        }

        public IBreakFixRepair RepairCode
        {
            get { return BreakFixRepairs.FirstOrDefault(b => b.Code == BreakFixDetail.RepairCode); }
            set
            {
                // Same lookup-and-store pattern as CauseCode, for repair codes.
                if (RepairCode == value) return;
                BreakFixDetail.RepairCode = value.Code;
                _confirmation.IsChanged = true;
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged("RepairCode");
            }
        }

        public IBreakFixComponent ComponentCode
        {
            get { return BreakFixComponents.FirstOrDefault(b => b.Code == BreakFixDetail.ComponentCode); }
            set
            {
                if (ComponentCode == value) return;
                BreakFixDetail.ComponentCode = value.Code;
                _confirmation.IsChanged = true;
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged("ComponentCode");
            }
        }

        public string Notes
        {
            get { return BreakFixDetail.Notes; }
            set
            {
                // Ordinal comparison means a change in letter case alone counts as an edit and
                // marks the confirmation changed.
                if (string.Equals(Notes, value, StringComparison.Ordinal)) return;
                BreakFixDetail.Notes = value;
                _confirmation.IsChanged = true;
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged("Notes");
            }
        }

        public double LaborTime
        {
            get
            {
                // No stored labor time reads as 0 hours, which the validator's rules reject when
                // they apply.
                if (BreakFixDetail.LaborTime.HasValue == false)
                {
                    return 0;
                }

                // Only the time-of-day part is used; for example, a stored value at 02:15:00 reads
                // as 2.25 hours.
                return BreakFixDetail.LaborTime.Value.TimeOfDay.TotalHours;
            }
            set
            {
                // Equals on two boxed doubles compares their values exactly.
                if (Equals(LaborTime, value)) return;
                // Zero or negative input leaves the stored time untouched, yet LaborTime is still
                // raised below so the bound control re-reads and shows the old value.
                if (value > 0)
                {
                    var baseDate = DateTime.Today;
                    var timeSpan = TimeSpan.FromHours(value);
                    // The span's hours, minutes and seconds become a time on today's date: 1.5
                    // becomes 01:30:00 and reads back as 1.5. The day part is dropped, so 25 hours
                    // is stored as 01:00:00 and reads back as 1, and fractions of a second are
                    // lost.
                    BreakFixDetail.LaborTime = new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    _confirmation.IsChanged = true;
                    RaisePropertyChanged(() => IsValid);
                }
                RaisePropertyChanged("LaborTime");
            }
        }


        #endregion

    }

    /// <summary>
    /// Each When applies to the validators chained before it in that rule, so no rule here fires
    /// unless a worked break-fix service exists.
    /// </summary>
    public class BreakFixDetailViewModelValidator : AbstractValidator<BreakFixDetailViewModel>
    {
        public BreakFixDetailViewModelValidator()
        {
              // For a double, NotEmpty fails on 0, and GreaterThan(0) also rejects negative hours.
              RuleFor(x => x.LaborTime).NotEmpty()
                .GreaterThan(0).When(WhenServicesAreBreakFixAndWorked)
                .WithName(TranslationSupport.GetText("EVNOVIK_BREAKFIX_LABOR_TIME"));
            // Notes must be non-empty and at most 250 characters; WithName takes the field label
            // used in messages from the translation table.
            RuleFor(x => x.Notes).NotEmpty()
                .Length(0, 250).When(WhenServicesAreBreakFixAndWorked)
                .WithName(TranslationSupport.GetText("EVNOVIK_BREAKFIX_REPAIR_NOTES"));
            RuleFor(x => x.CauseCode).NotEmpty().When(WhenServicesAreBreakFixAndWorked)
                .WithName(TranslationSupport.GetText("EVNOVIK_BREAKFIX_CAUSE_CODE"));
            RuleFor(x => x.ComponentCode).NotEmpty().When(WhenServicesAreBreakFixAndWorked)
                .WithName(TranslationSupport.GetText("EVNOVIK_BREAKFIX_COMPONENT_CODE"));
            RuleFor(x => x.RepairCode).NotEmpty().When(WhenServicesAreBreakFixAndWorked)
                .WithName(TranslationSupport.GetText("EVNOVIK_BREAKFIX_REPAIR_CODE"));
        }

        /// <summary>
        /// True when at least one of the device's services is a break-fix whose status counts as
        /// serviced; false for an empty service list.
        /// </summary>
        bool WhenServicesAreBreakFixAndWorked(BreakFixDetailViewModel vm)
        {
            return vm.ServicedDevice
             .Services
             .Any(s => s.IsBreakFix && s.Status.IsServiced);
        }

    }

}
