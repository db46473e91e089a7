/*
 * Base view model for a wizard step that collects the technician's and the customer's signatures.
 * Images are read from and written to the wizard's assignment, while flags, times and the customer
 * reason are kept on the shared work confirmation. Setters write through to those objects and
 * raise change notices for the derived properties, such as IsDocumentComplete and
 * AreSignaturesHandled, that read them. The constructor needs a wizard whose Confirmation is
 * already set. On touch-screen machines it can switch the step straight into cover-letter mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using BELDAVIK.EVNOVIK.Model;
using DSMUtilities;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using MaterialDesignThemes.Wpf;
using ICustomerSignatureReason = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ICustomerSignatureReason;

namespace BELDAVIK.EVNOVIK.Features.Signatures
{
    public abstract class SignatureStepViewModel : WizardStepViewModel
    {
        private AssignmentWizardViewModel _wizard;
        private WorkConfirmation _confirmation;
        private SignatureCaptureViewModel _technicianSignatureCaptureVm;
        private ICommand _captureTechnicianSignature;
        private string _customerSignatureMessage;

        protected SignatureStepViewModel(AssignmentWizardViewModel wizard)
        {
            Wizard = wizard;
            // Confirmation must be assigned before the cover-letter check below, because the
            // IsGenerateCoverLetter setter writes through Confirmation and
            // Confirmation.CoverLetter.
            Confirmation = wizard.Confirmation;
            if (HasTouchScreenAvailable)
            {
                // Only a true result changes anything, since the setter returns early when the
                // value equals the default false. Assigning true marks the customer signature not
                // required and selects the reason with code "99".
                IsGenerateCoverLetter = HasAdditionalDevicesServiced
                                        && CustomerSignatureReason?.Code == "99";
            }
        }

        #region View Model Properties

        public AssignmentWizardViewModel Wizard
        {
            get { return _wizard; }
            set
            {
                // This is a reference comparison, so assigning the same instance raises no
                // notices.
                if (_wizard == value) return;

                _wizard = value;

                // These derived properties read through Wizard.Assignment, so bindings must
                // refresh whenever the wizard instance changes.
                RaisePropertyChanged("TechnicianSignatureImage");
                RaisePropertyChanged("IsTechnicianSignatureCaptured");
                RaisePropertyChanged("AreSignaturesHandled");

                RaisePropertyChanged("CustomerSignatureImage");
                RaisePropertyChanged("IsCustomerElectronicSigDisabled");
                RaisePropertyChanged("IsCustomerSignatureCaptured");

                RaisePropertyChanged("IsDocumentComplete");

                RaisePropertyChanged("Wizard");
            }
        }

        public WorkConfirmation Confirmation
        {
            get { return _confirmation; }
            set
            {
                if (_confirmation == value) return;

                _confirmation = value;

                // Each name listed here reads through Confirmation and would show stale values if
                // it were not raised.
                RaisePropertyChanged("TechnicianSignatureNotRequired");
                RaisePropertyChanged("AreSignaturesHandled");
                RaisePropertyChanged("TechnicianSignatureTime");

                RaisePropertyChanged("CustomerSignatureReason");
                RaisePropertyChanged("CustomerSignatureName");

                RaisePropertyChanged("IsCustomerElectronicSigDisabled");

                RaisePropertyChanged("IsDocumentComplete");

                RaisePropertyChanged("CustomerSignatureNotRequired");
                RaisePropertyChanged("HasAdditionalDevicesServiced");
                RaisePropertyChanged("CustomerSignatureTime");

                RaisePropertyChanged("Confirmation");
            }
        }

        public SignatureCaptureViewModel TechnicianSignatureCaptureVm
        {
            // Created lazily. After a capture, the command sets this to null, so the next read
            // builds a fresh capture surface.
            get { return _technicianSignatureCaptureVm ?? (_technicianSignatureCaptureVm = new SignatureCaptureViewModel()); }
            set
            {
                if (_technicianSignatureCaptureVm == value) return;
                _technicianSignatureCaptureVm = value;
                RaisePropertyChanged("CaptureTechnicianSignature");

                RaisePropertyChanged("TechnicianSignatureCaptureVm");
            }
        }

        #endregion

        #region Technician Signature Capture

        public string TechnicianName
        {
            get
            {
                // The user is looked up again on every read, and nothing is cached.
                UserInformation userInformation = Utilities.GetUserInformation();
                return userInformation.FirstName + " " + userInformation.LastName;
            }
        }

        public virtual bool TechnicianSignatureNotRequired
        {
            get { return !Confirmation.IsTechnicianSignatureRequired; }
            set
            {
                // The stored flag is the inverse of this property.
                Confirmation.IsTechnicianSignatureRequired = !value;
                // Unticking clears the time so a real signature is needed. Ticking clears any
                // image and stamps the current time, which lets AreSignaturesHandled pass through
                // its not-required branch.
                if (!value)
                {
                    TechnicianSignatureTime = null;
                }
                else
                {
                    TechnicianSignatureImage = null;
                    TechnicianSignatureTime = DateTime.Now;
                }

                RaisePropertyChanged("AreSignaturesHandled");
                RaisePropertyChanged("TechnicianSignatureNotRequired");
            }
        }

        public virtual byte[] TechnicianSignatureImage { get => Wizard.Assignment.TechnicianSignature; set { Wizard.Assignment.TechnicianSignature = value; RaisePropertyChanged("TechnicianSignatureImage"); } }
        public string TechnicianSignatureName => TechnicianName;
        public virtual DateTime? TechnicianSignatureTime { get => Confirmation.TechnicianSignatureTime; set { Confirmation.TechnicianSignatureTime = value; RaisePropertyChanged("TechnicianSignatureTime"); } }

        public ICommand CaptureTechnicianSignature
            => _captureTechnicianSignature ?? (_captureTechnicianSignature = new RelayCommand(() =>
            {
                // An empty capture leaves the stored image, the time and the capture view model as
                // they are.
                if (TechnicianSignatureCaptureVm.SignatureImageBytes.Length > 0)
                {
                    TechnicianSignatureImage = TechnicianSignatureCaptureVm.SignatureImageBytes;
                    TechnicianSignatureTime = DateTime.Now;
                    // The setter raises CaptureTechnicianSignature, and the getter then makes a
                    // new, blank capture view model.
                    TechnicianSignatureCaptureVm = null;
                }
            }));

        public bool IsTechnicianSignatureCaptured => TechnicianSignatureImage != null && TechnicianSignatureImage.Length > 0;

        #endregion

        #region Customer Signature Capture

        public IEnumerable<ICustomerSignatureReason> CustomerSignatureReasons => ReferenceData.Instance.CustomerSignatureReasons;

        public ICustomerSignatureReason CustomerSignatureReason
        {
            get { return Confirmation.CustomerSignatureReason; }
            set
            {
                // Reasons are compared by reference, so an equal but separate instance still
                // counts as a change.
                if (CustomerSignatureReason == value) return;
                Confirmation.CustomerSignatureReason = value;
                RaisePropertyChanged("CustomerSignatureReason");
            }
        }

        public string CustomerSignatureMessage
        {
            get { return _customerSignatureMessage; }
            set
            {
                // Ordinal comparison means a change that only differs in case is still stored and
                // raised.
                if (string.Equals(_customerSignatureMessage, value, StringComparison.Ordinal)) return;
                _customerSignatureMessage = value;
                RaisePropertyChanged("CustomerSignatureMessage");
            }
        }

        public virtual string CustomerSignatureName => Confirmation.CustomerSignatureName;

        private bool _isGenerateCoverLetter;
        public bool IsGenerateCoverLetter
        {
            get { return _isGenerateCoverLetter; }
            set
            {
                if (Equals(_isGenerateCoverLetter, value)) return;

                _isGenerateCoverLetter = value;
                RaisePropertyChanged("IsGenerateCoverLetter");

                RaisePropertyChanged(() => IsGenerateCoverLetter);

                // The order of these steps matters. With false, the CustomerSignatureNotRequired
                // setter clears the reason itself. With true, it stamps the time and clears the
                // image, and the reason is then set to the entry with code "99". First throws if
                // reference data has no such entry.
                CustomerSignatureNotRequired = value;
                CustomerSignatureReason = value ? CustomerSignatureReasons.First(r => r.Code == "99") : null;

                RaisePropertyChanged(() => CustomerSignatureReason);
                
                // The cover letter's own flag follows this property directly, not the inverse.
                Confirmation.CoverLetter.IsCustomerSignatureRequired = value;
            }
        }

        public virtual bool CustomerSignatureNotRequired
        {
            get { return !Confirmation.IsCustomerSignatureRequired; }
            set
            {
                // Stored inverted on Confirmation, as with the technician flag.
                Confirmation.IsCustomerSignatureRequired = !value;

                RaisePropertyChanged(() => CustomerSignatureName);

                // Requiring a signature again resets both the reason and the time. Waiving it
                // drops any captured image and stamps the time with now.
                if (!value)
                {
                    CustomerSignatureReason = null;
                    CustomerSignatureTime = null;
                }
                else
                {
                    CustomerSignatureImage = null;
                    CustomerSignatureTime = DateTime.Now;
                }

                RaisePropertyChanged(() => CustomerSignatureReason);
                RaisePropertyChanged("IsDocumentComplete");

                RaisePropertyChanged("AreSignaturesHandled");
                RaisePropertyChanged("CustomerSignatureNotRequired");
            }
        }

        /// <summary>
        /// The check runs once per instance, on first read, in thread-safe mode. It is true if any
        /// WPF tablet device reports the Touch type.
        /// </summary>
        private readonly Lazy<bool> _hasTouchScreenAvailable = new Lazy<bool>(()=> Tablet.TabletDevices.Cast<TabletDevice>().Any(t => t.Type == TabletDeviceType.Touch), true);
        public bool HasTouchScreenAvailable => _hasTouchScreenAvailable.Value;

        /// <summary>
        /// Only devices newly added to the CSA count, and each needs at least one serviced service
        /// whose status SAPZCode is "DS0001".
        /// </summary>
        public bool HasAdditionalDevicesServiced => Confirmation.Devices.Any(d => d.AddedNewlyToCSA && d.Services.Any(s => s.Serviced && s.Status.SAPZCode == "DS0001"));

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true in either of two cases. The first
        /// is that the step is valid and the customer image, name and time are all present. The
        /// second is that any device has a hazard found, or that additional devices were serviced
        /// on a touch-screen machine. So a hazard alone disables it even with no signature.
        /// </summary>
        public bool IsCustomerElectronicSigDisabled
            => IsValid &&
               CustomerSignatureImage?.Length > 0 && !string.IsNullOrEmpty(CustomerSignatureName) && CustomerSignatureTime > DateTime.MinValue ||
               (Confirmation.Devices.Any(x=> x.Details.HazardFound) || HasAdditionalDevicesServiced && HasTouchScreenAvailable);

        public virtual byte[] CustomerSignatureImage { get => Wizard.Assignment.CustomerSignature; set { Wizard.Assignment.CustomerSignature = value; RaisePropertyChanged("CustomerSignatureImage"); } }

        public virtual DateTime? CustomerSignatureTime { get => Confirmation.CustomerSignatureTime; set { Confirmation.CustomerSignatureTime = value; RaisePropertyChanged("CustomerSignatureTime"); } }

        public bool IsCustomerSignatureCaptured => CustomerSignatureImage != null && CustomerSignatureImage.Length > 0;
        #endregion

        /// <summary>
        /// The step must be valid. Then either the customer signature is waived, or the image, a
        /// non-empty name and a time are all present. A null time makes the lifted &gt; comparison
        /// false.
        /// </summary>
        public bool IsDocumentComplete
            => IsValid
            && ((CustomerSignatureImage?.Length > 0 || CustomerSignatureNotRequired)
            && ((!string.IsNullOrEmpty(CustomerSignatureName)
                && CustomerSignatureTime > DateTime.MinValue) || CustomerSignatureNotRequired));

        /// <summary>
        /// A captured technician signature needs a non-empty image and a time. A waived one is
        /// accepted on its own, and the customer side must also be complete.
        /// </summary>
        public bool AreSignaturesHandled
            => IsDocumentComplete
            && ((TechnicianSignatureImage?.Length > 0 && TechnicianSignatureTime.HasValue && TechnicianSignatureTime > DateTime.MinValue)
            || TechnicianSignatureNotRequired);

        /// <summary>
        /// The view model is shown in the "RootDialog" host and the call waits until it closes. The
        /// dialog's own result is discarded, and the outcome comes from the view model's IsSaved.
        /// </summary>
        protected async Task<bool> CaptureSignature(SignatureCaptureViewModel vm)
        {
            _ = (bool)await DialogHost.Show(vm, "RootDialog");
            return vm.IsSaved;
        }

        private bool _isTechSignatureOpened;
        public bool TechSignatureIsOpened
        {
            get
            {
                return _isTechSignatureOpened;
            }
            set
            {
                // Equal values raise no notice.
                if (Equals(_isTechSignatureOpened, value))
                    return;

                _isTechSignatureOpened = value;
                RaisePropertyChanged("TechSignatureIsOpened");
            }
        }
    }
}
