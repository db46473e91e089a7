/*
 * Edits the cover-letter step of the assignment wizard, reading and writing its values straight
 * into Confirmation.CoverLetter so that the wizard's saved state and this view model always agree.
 * The constructor fills defaults (technicians, services, language, dates), works out whether the
 * step is locked, and then builds its commands, validation and subscriptions in that order. Two
 * wizard flags, IsCsaGenerated and IsCoverLetterGenerated, are watched so the services text and
 * the locked state stay current. The commands capture the customer signature, preview the cover
 * page in a report dialog, and generate the PDF before moving to the completion step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using VALTEMEX.Core;
using FluentValidation;
using GalaSoft.MvvmLight.CommandWpf;
using DSMUtilities.Localization;
using BELDAVIK.EVNOVIK.CrystalReport;
using BELDAVIK.EVNOVIK.Features.Signatures;
using BELDAVIK.EVNOVIK.Core.Rx;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.CrystalReportsViewer;
using BELDAVIK.WPF.Navigation;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    /// <summary>
    /// Signature step for the cover letter; most signature getters read from
    /// Confirmation.CoverLetter rather than from fields of their own.
    /// </summary>
    public class CoverLetterStepViewModel : SignatureStepViewModel
    {
        public CoverLetterStepViewModel(AssignmentWizardViewModel wizard) : base(wizard)
        {
            Title = TranslationSupport.GetText("EVNOVIK_COVERLETTER");
            // An empty technicians value falls back to the technician signature name and is
            // written into the cover letter through the setter.
            Technicians = string.IsNullOrEmpty(Technicians) ? TechnicianSignatureName : Technicians;
            UpdateServices();
            CustomerSignatureMessage = TranslationSupport.GetText("SIGCAPTURE_CUSTOMER_COVER_ACKNOWLEDGEMENT");
            // A stored language code is matched against the available cover-page languages; with
            // no code, the current cover-page language is used.
            Language = !string.IsNullOrEmpty(Confirmation.CoverLetter.LanguageCode)
                ? Languages.FirstOrDefault(x => x.Code.Equals(Confirmation.CoverLetter.LanguageCode))
                : CrystalReportUtility.CoverPageLanguages.CurrentLanguage;
            // Both dates default to now when unset, and the setters write that default back into
            // the cover letter.
            this.StartDate = Confirmation.CoverLetter.StartDate ?? DateTime.Now;
            this.EndDate = Confirmation.CoverLetter.EndDate ?? DateTime.Now;
            // The locked state is worked out before the commands are built, and is refreshed
            // whenever either watched wizard flag changes.
            IsDisabled = CheckIsDisabled();
            InitCommands();
            InitValidation();
            SubscribeToChanges();
        }

        private void SubscribeToChanges()
        {
            // Once the CSA is generated, the services text and the locked state can both change,
            // so both are recomputed.
            Observables.Add(Wizard.OnPropertyChanges(w=>w.IsCsaGenerated).Subscribe(value =>
            {
                UpdateServices();
                IsDisabled = CheckIsDisabled();
            }));
            Observables.Add(Wizard.OnPropertyChanges(w => w.IsCoverLetterGenerated).Subscribe(value =>
            {
                // IsTechnicianSignatureEnabled has no backing field, so its change is raised by
                // hand when the generated flag flips.
                RaisePropertyChanged(()=>this.IsTechnicianSignatureEnabled);
                IsDisabled = CheckIsDisabled();
            }));
        }

        #region Commands

        public ICommand CaptureCustomerSignature
        {
            get { return _captureCustomerSignature; }
            private set
            {
                if (Equals(_captureCustomerSignature, value)) { return; }
                _captureCustomerSignature = value;
                RaisePropertyChanged("CaptureCustomerSignature");
            }
        }
        private ICommand _captureCustomerSignature;

        public ICommand PreviewCoverPage
        {
            get { return _previewCoverPage; }
            private set
            {
                if (Equals(_previewCoverPage, value)) { return; }
                _previewCoverPage = value;
                RaisePropertyChanged("PreviewCoverPage");
            }
        }
        private ICommand _previewCoverPage;

        public ICommand GenerateCoverPage
        {
            get { return _generateCoverPage; }
            private set
            {
                if (Equals(_generateCoverPage, value)) { return; }
                _generateCoverPage = value;
                RaisePropertyChanged("GenerateCoverPage");
            }
        }
        private ICommand _generateCoverPage;

        private void InitCommands()
        {
            CaptureCustomerSignature = new RelayCommand(() =>
            {
                // An empty capture does nothing, which keeps any earlier signature rather than
                // wiping it.
                if (CustomerSignatureCaptureVm.SignatureImageBytes.Length > 0)
                {
                    CustomerSignatureImage = CustomerSignatureCaptureVm.SignatureImageBytes;
                    CustomerSignatureTime = DateTime.Now;
                    // Progress is saved with a no-op continuation; the capture view model is then
                    // cleared so the getter creates a fresh one with the warning message next
                    // time.
                    Wizard.SaveProgress.Execute(new Action(() => { }));
                    CustomerSignatureCaptureVm = null;
                }
            });

            // The async lambda runs as fire-and-forget, so the try/catch is the only place where
            // report failures are caught; IsBusy is reset on both paths.
            PreviewCoverPage = new RelayCommand(async () =>
            {
                try
                {
                    Wizard.IsBusy = true;
                    var coverPageReport = await EvnovikDocGenerator.CreateCoverPage(Wizard);
                    var vm = new CrystalReportViewerViewModel() { ReportObject = coverPageReport };
                    WPFWindowManager.Instance.ShowDialogWindow(new ViewList { ViewName = typeof(CrystalReportViewerView) }, vm);
                    Wizard.IsBusy = false;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.ToString());
                    Wizard.IsBusy = false;
                    WPFMessageManager.Instance.DisplayMessage(this,"Cover Letter could not be previewed properly.","");
                }
            },()=> Wizard.CanPreviewCoverPage);

            GenerateCoverPage = new RelayCommand(async () =>
            {
                try
                {
                    Wizard.IsBusy = true;
                    // IsBusy is cleared only inside the SaveProgress continuation, together with
                    // setting the generated flag and moving to the completion step, not straight
                    // after the PDF is made.
                    await EvnovikDocGenerator.GeneratePDF(Wizard, EvnovikReportTypes.CoverPage);
                    Wizard.SaveProgress.Execute(new Action(() =>
                    {
                        // Setting this flag fires the subscription above, which locks the step and
                        // disables the technician signature.
                        Wizard.IsCoverLetterGenerated = true;
                        Wizard.IsBusy = false;
                        Wizard.GoTo.Execute(Wizard.CompletionStep);
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.ToString());
                    Wizard.IsBusy = false;
                    WPFMessageManager.Instance.DisplayMessage(this, "Cover Letter could not be saved or generated properly.", "");
                }
            },()=>Wizard.CanGenerateCoverPage);
        }

        #endregion

        /// <summary>
        /// Joins the distinct service descriptions with CRLF, so descriptions "A", "B", "A" give
        /// "A\r\nB". Post-paid confirmations always overwrite the text; otherwise an existing
        /// non-empty text, which may hold user edits, is kept. With no services the text becomes
        /// empty, and the Any() guard keeps Aggregate from running on an empty sequence.
        /// </summary>
        private void UpdateServices()
        {
            if (Confirmation.CurrentServices.Any())
            {
                var servicesList = Confirmation.CurrentServices.Select(x => x.Description).Distinct();
                if (Confirmation.IsPostPaid)
                {
                    this.Services = servicesList.Aggregate((current, next) => current + "\r\n" + next);
                }
                else
                {
                    this.Services = string.IsNullOrEmpty(this.Services)
                        ? servicesList.Aggregate((current, next) => current + "\r\n" + next)
                        : this.Services;
                }
            }
            else
            {
                this.Services = "";
            }
        }

        /// <summary>
        /// Locked while the CSA is not generated or the assignment is not complete; otherwise
        /// locked exactly when the cover letter has already been generated.
        /// </summary>
        public bool CheckIsDisabled()
        {
            return !Wizard.IsCsaGenerated || Confirmation.IsAssignmentComplete == false ? true : Wizard.IsCoverLetterGenerated;
        }

        public override bool IsValid
        {
            get
            {
                // Valid without the stored flag when the step is locked, when Confirmation has no
                // customer signature reason, or when the reason code is not "99"; only code "99"
                // falls through to _isValid.
                return (this.IsDisabled||Confirmation.CustomerSignatureReason==null) || (Confirmation.CustomerSignatureReason != null && CustomerSignatureReason.Code != "99") || _isValid;
            }
            set
            {
                if (Equals(_isValid, value)) { return; }
                _isValid = value;
                RaisePropertyChanged("IsValid");
            }
        }
        private bool _isValid;


        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                if (Nullable.Equals(_startDate, value)) { return; }
                _startDate = value;
                RaisePropertyChanged("StartDate");
                // Each date change is copied into the cover letter, so the wizard's saved data
                // follows the editor.
                Confirmation.CoverLetter.StartDate = value;
            }
        }
        private DateTime? _startDate;

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                if (Nullable.Equals(_endDate, value)) { return; }
                _endDate = value;
                RaisePropertyChanged("EndDate");
                Confirmation.CoverLetter.EndDate = value;
            }
        }
        private DateTime? _endDate;


        /// <summary>
        /// Technicians, Services and Notes have no backing fields; they read and write the cover
        /// letter directly and use ordinal comparison to skip raising events for unchanged values.
        /// </summary>
        public string Technicians
        {
            get { return Confirmation.CoverLetter.Technicians; }
            set
            {
                if (string.Equals(Technicians, value, StringComparison.Ordinal)) { return; }
                Confirmation.CoverLetter.Technicians = value;
                RaisePropertyChanged("Technicians");
            }
        }

        public string Services
        {
            get { return Confirmation.CoverLetter.Services; }
            set
            {
                if (string.Equals(Services, value, StringComparison.Ordinal)) { return; }
                Confirmation.CoverLetter.Services = value;
                RaisePropertyChanged("Services");
            }
        }

        public string Notes
        {
            get { return Confirmation.CoverLetter.Notes; }
            set
            {
                if (string.Equals(Notes, value, StringComparison.Ordinal)) { return; }
                Confirmation.CoverLetter.Notes = value;
                RaisePropertyChanged("Notes");
            }
        }

        public SignatureCaptureViewModel CustomerSignatureCaptureVm
        {
            // Created lazily with the customer acknowledgement message as its warning; setting it
            // to null makes the next read create a new instance.
            get { return _customerSignatureCaptureVm ??(_customerSignatureCaptureVm = new SignatureCaptureViewModel {WarningMessage = this.CustomerSignatureMessage}); }
            set
            {
                if (Equals(_customerSignatureCaptureVm, value)) { return; }
                _customerSignatureCaptureVm = value;
                RaisePropertyChanged("CustomerSignatureCaptureVm");
            }
        }
        private SignatureCaptureViewModel _customerSignatureCaptureVm;

        public IList<TranslationLanguage> Languages
        {
            get { return CrystalReportUtility.CoverPageLanguages.AvailableLanguages; }
        }

        public TranslationLanguage Language
        {
            // Recomputed on every read from the stored code, so it is null when that code matches
            // no available language.
            get { return Languages.FirstOrDefault(x => x.Code.Equals(Confirmation.CoverLetter.LanguageCode)); }
            set
            {
                if (Equals(Language, value)) { return; }
                Confirmation.CoverLetter.LanguageCode = value.Code;
                RaisePropertyChanged("Language");
            }
        }

        public bool IsTechnicianSignatureEnabled
        {
            // Technician signing stays open only until the cover letter has been generated.
            get { return !Wizard.IsCoverLetterGenerated; }
        }

        public override bool TechnicianSignatureNotRequired
        {
            get { return !Confirmation.CoverLetter.IsTechnicianSignatureRequired; }
        }

        public override byte[] TechnicianSignatureImage
        {
            // Images are stored as Base64 strings and decoded on every read, giving null when
            // nothing is stored.
            get { return Confirmation.CoverLetter.TechnicianSignatureImage == null ? null : Convert.FromBase64String(Confirmation.CoverLetter.TechnicianSignatureImage); }
        }

        public override DateTime? TechnicianSignatureTime
        {
            get { return Confirmation.CoverLetter.TechnicianSignatureTime; }
        }

        public override string CustomerSignatureName
        {
            get { return Confirmation.CoverLetter.CustomerSignatureName; }
        }

        public override bool CustomerSignatureNotRequired
        {
            get { return !Confirmation.CoverLetter.IsCustomerSignatureRequired; }
        }

        public override byte[] CustomerSignatureImage
        {
            get { return Confirmation.CoverLetter.CustomerSignatureImage == null ? null : Convert.FromBase64String(Confirmation.CoverLetter.CustomerSignatureImage); }
        }

        public override DateTime? CustomerSignatureTime
        {
            get { return Confirmation.CoverLetter.CustomerSignatureTime; }
        }
    }
}
