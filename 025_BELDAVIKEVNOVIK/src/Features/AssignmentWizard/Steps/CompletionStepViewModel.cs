/*
 * Backs the completion step of the assignment wizard, where attachments for the current assignment
 * are managed and a work-confirmation email is prepared. The attachment list is filled lazily from
 * the server through the assignment proxy, and is refilled when the wizard reports a generated CSA
 * or a changed cover letter. Added files are copied into a local folder under a generated name,
 * checked by checksum and length, then registered with the server asynchronously. Internal and
 * technician notes share one string on the confirmation, split by a separator. Once an email is
 * recorded, attachment removal and further emails are disabled.
 */
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using VALTEMEX.WPF.Core.Converters;
using VALTEMEX.WPF.Core.Triggers;
using BELDAVIK.Core.Extensions;
using BELDAVIK.EVNOVIK.CrystalReport;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Core.Rx;
using BELDAVIK.EVNOVIK.Core.WPF;
using BELDAVIK.EVNOVIK.Features.CheckSum;
using BELDAVIK.EVNOVIK.Features.Email;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.EVNOVIK.Parsing;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities;
using DSMUtilities.Localization;
using MahApps.Metro.IconPacks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Practices.ServiceLocation;
using VALTEMEX.Service.Proxy;
using Castle.Core.Logging;
using MaterialDesignThemes.Wpf;
using BELDAVIK.WPF.Core;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    public class CompletionStepViewModel : WizardStepViewModel
    {
        /// <summary>
        /// Built once in the constructor as " | " plus a translated label; it splits and joins the
        /// two note parts held in Confirmation.InternalNotes.
        /// </summary>
        private readonly string _technicianNotesSeparator;
        private readonly IProxy<IAssignmentProcess> _assignmentProxy;
        private readonly IAssignment _assignment;
        private readonly IChecksumService _checkSumService;

        /// <summary>
        /// Read for IsCsaGenerated (step enabling) and SummaryStep (note refresh), and observed in
        /// SubscribeToChanges, so it must be set before those run.
        /// </summary>
        public AssignmentWizardViewModel Wizard;

        #region Commands
        public ICommand AddAttachment { get; }
        public ICommand RemoveAttachments { get; }
        public ICommand PrintAttachments { get; }
        public ICommand PrepareEmail { get; }
        #endregion

        #region Properties
        private WorkConfirmation confirmation;
        /// <summary>
        /// The notes, removal and email properties all read from the confirmation, so replacing it
        /// raises change notifications for each of them.
        /// </summary>
        public WorkConfirmation Confirmation
        {
            get { return confirmation; }
            set
            {
                if (confirmation == value)
                    return;

                confirmation = value;
                RaisePropertyChanged(nameof(InternalNotes));
                RaisePropertyChanged(nameof(TechnicianNotes));
                RaisePropertyChanged(nameof(CanRemoveAttachments));
                RaisePropertyChanged(nameof(RemoveAttachmentsTooltip));
                RaisePropertyChanged(nameof(EmailTooltip));
                RaisePropertyChanged(nameof(Confirmation));
            }
        }

        private ObservableCollection<Attachment> attachments;
        /// <summary>
        /// The constructor assigns a collection before SubscribeToChanges, which watches the
        /// IsSelected changes of the items in that instance.
        /// </summary>
        public ObservableCollection<Attachment> Attachments
        {
            get { return attachments; }
            set
            {
                if (attachments == value)
                    return;

                attachments = value;
                RaisePropertyChanged(nameof(IsAttachmentsSelected));
                RaisePropertyChanged(nameof(CanRemoveAttachments));
                RaisePropertyChanged(nameof(AttachmentsCount));
                RaisePropertyChanged(nameof(IsValid));
                RaisePropertyChanged(nameof(Attachments));
            }
        }

        private bool _isPrintable;
        public bool IsPrintable
        {
            get { return _isPrintable; }
            set
            {
                if (object.Equals(_isPrintable, value))
                    return;
                _isPrintable = value;
                RaisePropertyChanged(nameof(IsPrintable));
            }
        }

        public bool IsPrintableAttachmentsAllowed
        {
            get
            {
                // The setting is read for the current user on every get.
                var v = Utilities.GetViewAttributeFromDrm(Utilities.GetDsmUserName(), ServiceTools.EVNOVIK, "SAP Settings", "Setting1");
                // A missing or empty setting means allowed; otherwise bool.Parse accepts "true" or
                // "false" in any case and throws FormatException on other text.
                return string.IsNullOrEmpty(v) || bool.Parse(v);
            }
        }

        /// <summary>
        /// The step stays disabled until the wizard reports that the CSA has been generated.
        /// </summary>
        public override bool IsDisabled => !Wizard.IsCsaGenerated;
        /// <summary>
        /// A disabled step counts as valid; otherwise at least one attachment is needed, and
        /// reading AttachmentsCount can trigger a server fetch.
        /// </summary>
        public override bool IsValid => IsDisabled || AttachmentsCount > 0;

        public string InternalNotes
        {
            get
            {
                // With label L, a stored value "a | Lb" yields "a" here and "b" from
                // TechnicianNotes. If the separator occurs more than once, both getters ignore any
                // later segments.
                if (Confirmation.InternalNotes.Contains(_technicianNotesSeparator))
                    return Confirmation.InternalNotes.Split(new string[] { _technicianNotesSeparator }, StringSplitOptions.None)[0];

                return Confirmation.InternalNotes;
            }
            set
            {
                if (string.Equals(InternalNotes, value, StringComparison.Ordinal))
                    return;

                // Rebuilds the combined string so the technician part is kept; with empty
                // technician notes no separator is written, and the string holds only the internal
                // notes.
                if (!string.IsNullOrEmpty(TechnicianNotes))
                    Confirmation.InternalNotes = value + _technicianNotesSeparator + TechnicianNotes;
                else
                    Confirmation.InternalNotes = value;

                RaisePropertyChanged(nameof(InternalNotes));
            }
        }

        public string TechnicianNotes
        {
            get
            {
                if (Confirmation.InternalNotes.Contains(_technicianNotesSeparator))
                    return Confirmation.InternalNotes.Split(new string[] { _technicianNotesSeparator }, StringSplitOptions.None)[1];

                return string.Empty;
            }
            set
            {
                if (string.Equals(TechnicianNotes, value, StringComparison.Ordinal))
                    return;

                // The separator is written even for an empty value. For example, internal "a" with
                // value "" stores "a | L", and the getter then returns "".
                Confirmation.InternalNotes = InternalNotes + _technicianNotesSeparator + value;

                // The summary step shows the technician notes as well, so it is told to refresh.
                Wizard.SummaryStep.TriggerPropertyChanged(vm => vm.TechnicianNotes);
                RaisePropertyChanged(nameof(TechnicianNotes));
            }
        }

        private IList<string> _selectedFiles;
        public IList<string> SelectedFiles
        {
            // Created on first read, so the getter never returns null.
            get { return _selectedFiles ?? (_selectedFiles = new List<string>()); }
            set
            {
                if (_selectedFiles == value)
                    return;
                _selectedFiles = value;
                RaisePropertyChanged(nameof(SelectedFiles));
            }
        }

        public bool IsAttachmentsSelected
        {
            get
            {
                return Attachments?.Any(x => x.IsSelected) ?? false;
            }
        }

        public int AttachmentsCount
        {
            get
            {
                // Any binding that reads this count, including IsValid, can cause a synchronous
                // server call. While the server returns no attachments, every read calls it again.
                if (!Attachments.Any()) //Fetch attachments from the server if the list of attachments is empty
                    GetAttachments();

                return Attachments?.Count ?? 0;
            }
        }

        /// <summary>
        /// Does nothing when the list already has items, so repeated triggers do not duplicate
        /// entries; the cover-letter handler clears the list first to force a reload.
        /// </summary>
        private void GetAttachments()
        {
            if (!Attachments.Any())
            {
                IsBusy = true;
                // Wraps each server attachment in an Attachment. IsBusy is set around this
                // blocking call.
                var assignmentAttachments = _assignmentProxy.Call(x => x.GetAssignmentAttachmentsByAssignment(_assignment.EntityId).Select(y => new Attachment(y)));
                Attachments.AddRange(assignmentAttachments);
                RaisePropertyChanged(nameof(Attachments));
                IsBusy = false;
            }
        }

        public bool CanRemoveAttachments
        {
            get
            {
                // Removal needs no recorded email and at least one selected attachment of category
                // PATT or NATT; other categories can never be removed here.
                if (Confirmation.Email == null && IsAttachmentsSelected)
                    return Attachments.Where(a => a.IsSelected).Any(x => x.AttachmentType.Code == DocumentCategory.PATT.ToString() || x.AttachmentType.Code == DocumentCategory.NATT.ToString());

                return false;
            }
        }

        public string RemoveAttachmentsTooltip
        {
            get
            {
                if (Confirmation.Email == null)
                    return TranslationSupport.GetText("EVNOVIK_COMPLETION_ATTACHMENTS_REMOVE");
                else
                    return TranslationSupport.GetText("EVNOVIK_COMPLETION_ATTACHMENTS_REMOVE_DISABLED");
            }
        }

        public string EmailTooltip
        {
            get
            {
                if (Confirmation.Email == null)
                    return TranslationSupport.GetText("EVNOVIK_COMPLETION_ATTACHMENTS_MAIL");
                else
                    return TranslationSupport.GetText("EVNOVIK_COMPLETION_ATTACHMENTS_MAIL_SENT");
            }
        }
        #endregion

        public CompletionStepViewModel(AssignmentWizardViewModel wizard)
        {
            _technicianNotesSeparator = " | " + TranslationDictionary.GetText("ASSIGNMENT_TECHNICIAN_NOTES");
            _assignmentProxy = Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();
            _assignmentProxy.ExceptionOccurred += AsyncExceptionOccurred;
            _checkSumService = ServiceLocator.Current.GetInstance<IChecksumService>();

            Wizard = wizard;
            _assignment = wizard.Assignment;
            Confirmation = wizard.Confirmation;

            Title = TranslationSupport.GetText("EVNOVIK_COMPLETION");
            Attachments = new ObservableCollection<Attachment>();
            // Handles the files picked in SelectedFiles. The extensions are validated for the
            // whole batch first, then each file is processed in turn.
            AddAttachment = new RelayCommand(async () =>
            {
                if (SelectedFiles != null && SelectedFiles.Count > 0)
                {
                    var fileList = SelectedFiles;
                    // One file that is not .pdf, .jpg or .jpeg (any case) rejects the whole batch
                    // before anything is copied.
                    foreach (var f in fileList)
                        if (!f.EndsWith(".pdf", StringComparison.InvariantCultureIgnoreCase) && !f.EndsWith(".jpg", StringComparison.InvariantCultureIgnoreCase) && !f.EndsWith(".jpeg", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string text = TranslationDictionary.GetText("ASSIGNMENT_SIGNATURES_ATTACHMENTS_ERROR");
                            await AlertManager.Instance.DisplayErrorMessage(text, TranslationDictionary.GetText("MSGBOX_HEADER_ERROR"), AlertAction.OK);
                            return;
                        }

                    for (var index = 0; index < fileList.Count; index++)
                    {
                        try
                        {
                            // For each file, IsBusy is cleared on a checksum mismatch, on an
                            // IOException or in the server callback; on a successful path it stays
                            // set until the server answers.
                            IsBusy = true;

                            var selectedFileInfo = new FileInfo(fileList[index]);
                            // Size in kilobytes rounded to two decimals; for example 2560 bytes
                            // gives 2.5.
                            var selectedFileLength = (Math.Round((selectedFileInfo.Length / 1024d), 2));
                            var filePath = $@"{StaticUtilities.LocalUserAppDataPath}/DSM/AssignmentAttachments";
                            // The printable toggle picks the category, and only PATT and NATT
                            // attachments can later be removed.
                            var category = IsPrintable ? DocumentCategory.PATT : DocumentCategory.NATT;
                            
                            var user = Utilities.GetUserInformation();

                            // build a new exportfilename that we wont already have on the server
                            var newFileName = "";
                            var newFileNameWithoutExtension = "";
                            var nextIndex = 1;
                            var fileExists = true;
                            do
                            {
                                // The number passed is the first list position of this path plus
                                // nextIndex. For the second file it tries 2, then 3, and so on,
                                // until no file in the local folder shares the base name with any
                                // extension. The check looks only at that local folder.
                                newFileName = AttachmentUtility.GetFileName(category, Confirmation.AssignmentId, user.SapUserId, fileList.IndexOf(fileList[index]) + nextIndex, selectedFileInfo.Extension);
                                newFileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(newFileName);

                                // ReSharper disable once AssignNullToNotNullAttribute
                                if (Directory.GetFiles(filePath, newFileNameWithoutExtension + ".*").IsEmpty())
                                    fileExists = false;

                                nextIndex++;
                            } while (fileExists);

                            // The generated name already ends with the file's extension.
                            filePath += "/" + newFileName;

                            // Checksum and length are taken before and after the copy to detect a
                            // bad copy.
                            var sourceChecksum = _checkSumService.GetFileCheckSum(fileList[index]);
                            var sourceLength = selectedFileInfo.Length;

                            // FileInfo.CopyTo without overwrite throws IOException when the target
                            // exists; that case lands in the catch below.
                            selectedFileInfo.CopyTo(filePath);

                            var targetFileInfo = new FileInfo(filePath);
                            var targetChecksum = _checkSumService.GetFileCheckSum(filePath);
                            var targetLength = targetFileInfo.Length;

                            // On mismatch the file is logged, an error is shown and the loop moves
                            // to the next file. The copied file is left in the folder and is not
                            // registered.
                            if (sourceChecksum != targetChecksum || sourceLength != targetLength)
                            {
                                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while comparing target file and the source file: " + fileList[index] + "; source checksum: " + sourceChecksum + "; " + string.Format("source length: {0}; target checksum: {1}; target length {2}", sourceLength, targetChecksum, targetLength));
                                IsBusy = false;
                                string text = TranslationDictionary.GetText("ASSIGNMENT_SIGNATURES_ATTACHMENTS_INCORRECT_LENGTH");
                                await AlertManager.Instance.DisplayErrorMessage(text, TranslationDictionary.GetText("MSGBOX_HEADER_ERROR"), AlertAction.OK);
                                continue;
                            }
                            
                            // The server creates the entity, which is then filled locally. Its
                            // type is looked up by the category code, and its checksum is that of
                            // the local copy.
                            var attachment = _assignmentProxy.Call(x => x.InitializeAssignmentAttachment());
                            attachment.FileSize = selectedFileLength;
                            attachment.FilePath = filePath;
                            attachment.Name = selectedFileInfo.Name;
                            attachment.Assignment = _assignment;
                            attachment.AssignmentAttachmentType = ReferenceData.Instance.AssignmentAttachmentTypes.First(x => x.Code.Equals(category.ToString()));
                            attachment.SystemName = newFileName;
                            attachment.CheckSumValue = targetChecksum;

                            // Registration is asynchronous. The item appears in Attachments only
                            // in the callback, so the loop can move on to the next file before
                            // earlier files are listed.
                            _assignmentProxy.BeginCall(x => x.AddAssignmentAttachment(attachment), attachmentId =>
                            {
                                Attachments.Add(new Attachment(attachment));
                                RaisePropertyChanged(nameof(Attachments));
                                IsBusy = false;
                            });
                        }
                        catch (IOException)
                        {
                            IsBusy = false;
                            string text = TranslationDictionary.GetText("ASSIGNMENT_SIGNATURES_ATTACHMENTS_ERROR");
                            await AlertManager.Instance.DisplayErrorMessage(text, TranslationDictionary.GetText("MSGBOX_HEADER_ERROR"), AlertAction.OK);
                        }
                    }
                }
            });

            // Removal works in three steps: deselect attachments outside PATT/NATT, fetch the
            // current server list, then delete each selected item matched by file path.
            RemoveAttachments = new RelayCommand(() =>
            {
                // Attachments of other categories are deselected first, so only removable ones
                // take part in the deletion below.
                Attachments.Where(x => x.AttachmentType.Code != DocumentCategory.PATT.ToString() && x.AttachmentType.Code != DocumentCategory.NATT.ToString()).ForEach(x => { x.IsSelected = false; });
                RaisePropertyChanged(nameof(Attachments));

                if (Attachments.Any(x => x.IsSelected))
                {
                    IsBusy = true;
                    var allAssignmentAttachments = Attachments.Where(x => x.IsSelected);
                    // A fresh server list is used because server entities are needed for removal;
                    // local items are matched by FilePath, and unmatched items are skipped.
                    var assignmentAttachments = _assignmentProxy.Call(x => x.GetAssignmentAttachmentsByAssignment(_assignment.EntityId));
                    
                    allAssignmentAttachments.ForEach(a =>
                    {
                        var attachmentToDelete = assignmentAttachments.FirstOrDefault(at => at.FilePath.Equals(a.FilePath));
                        if (attachmentToDelete != null)
                        {
                            // Each deletion is asynchronous, and the local item is removed only
                            // when the server call completes.
                            _assignmentProxy.BeginCall(x => x.RemoveAssignmentAttachment(attachmentToDelete), () =>
                            {
                                Attachments.Remove(a);
                                RaisePropertyChanged(nameof(Attachments));
                            });
                        }
                    });

                    // Cleared right after the deletions are started, without waiting for their
                    // callbacks.
                    IsBusy = false;
                }

            }, () => CanRemoveAttachments);

            // Enabled while any attachment is selected. PDFs go to PrintPDF on a worker thread;
            // other files are opened with Process.Start through the shell's default handler.
            PrintAttachments = new RelayCommand(() =>
            {
                try
                {
                    // The async lambda is not awaited by ForEach, so printing runs in the
                    // background and exceptions from PrintPDF are handled inside the lambda.
                    Attachments.Where(x => x.IsSelected).ForEach(async x =>
                    {
                        if (x.FilePath.EndsWith(".pdf", StringComparison.InvariantCultureIgnoreCase))
                        {
                            IsBusy = true;
                            try
                            {
                                await Task.Run(() => PrintPDF.Print(x.FilePath));
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex.ToString());
                                WPFMessageManager.Instance.DisplayMessage(this, "An error occured when trying to print the document.", "");
                            }
                            IsBusy = false;
                        }
                        else
                        {
                            Process.Start(x.FilePath);
                        }
                    });

                    // Runs as soon as each print lambda reaches its first await, so the selection
                    // is cleared while printing may still be in progress.
                    Attachments.ForEach(x => { x.IsSelected = false; });
                }
                catch (Exception e)
                {
                    Logger.Error(e.ToString());
                    WPFMessageManager.Instance.DisplayMessage(this, "An error occured when trying to print the document.", "");
                }
            }, () => IsAttachmentsSelected);

            // Opens the email dialog for the selected attachments and, if it is confirmed, records
            // the email on the confirmation, builds the email XML and stores it on the server.
            PrepareEmail = new RelayCommand(async () =>
            {
                // Pre-filled with the confirmation's contact email and the selected attachments.
                var vm = new EmailViewModel(Confirmation.ContactEmail, Attachments.Where(x => x.IsSelected));
                // Only a true dialog result records the email; a null or non-boolean result is
                // treated as not sent.
                if ((await DialogHost.Show(vm, "RootDialog")) as bool? == true)
                {
                    // Email is set before the file copies and the server update, so it stays set
                    // and keeps this command disabled even if the steps below fail.
                    Confirmation.Email = new WorkConfirmationEmail();
                    Confirmation.Email.To = vm.To;
                    Confirmation.Email.Body = vm.Body;
                    Confirmation.Email.Attachments = vm.Attachments;
                    // The system temp folder; each attachment is copied there under its SystemName
                    // unless a file with that name already exists.
                    string userDesktopPath = Path.GetTempPath();
                    List<String> attachments = new List<string>();
                    try
                    {
                        Confirmation.Email.Attachments.ForEach(x =>
                        {
                            string destinationFilePath = userDesktopPath + "/" + x.SystemName;
                            if (!new FileInfo(destinationFilePath).Exists)
                                new FileInfo(x.FilePath).CopyTo(destinationFilePath);
                            attachments.Add(destinationFilePath);
                        });

                        // The CSA is deserialized from the assignment's XML only when that XML is
                        // present.
                        CSA csa = null;
                        // Without a CSA, sales org and distribution channel are sent as "0".
                        if (!string.IsNullOrEmpty(_assignment.CSAXml))
                            csa = CSA.Deserialize(_assignment.CSAXml);

                        EmailParser emailConverter = new EmailParser();
                        // Each email gets a new Guid identifier. The values entered in the dialog,
                        // the CSA identifiers and the confirmed attachments are written into the
                        // email XML, which is kept on the assignment.
                        _assignment.EmailXml = emailConverter.GetEmailString(Guid.NewGuid().ToString(), vm.To, vm.Subject, vm.Body, vm.Bcc,
                            _assignment.CSAAssignmentIdentifier, _assignment.CSAServiceOrderIdentifier, csa == null ? "0" : csa.assignment_header.salesOrg,
                            csa == null ? "0" : csa.assignment_header.distributionChannel, Confirmation.Email.Attachments);

                        // Blocking call that stores the email XML on the server before the temp
                        // copies are removed.
                        _assignmentProxy.Call(x => x.UpdateAssignmentEmailByAssignment(_assignment.EntityId, _assignment.EmailXml));

                        Attachments.ForEach(x => { x.IsSelected = false; });
                        // The temp copies are deleted only on success; if an exception occurs
                        // first, they stay in the temp folder.
                        attachments.ForEach(x => { new FileInfo(x).Delete(); });
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e.ToString());
                        WPFMessageManager.Instance.DisplayMessage(this, "An error occured when trying to generate the email.", "");
                    }
                }
            }, () => Confirmation.Email == null);

            SubscribeToChanges();
        }

        /// <summary>
        /// Each subscription is added to Observables, which keeps it alongside the view model's
        /// other subscriptions.
        /// </summary>
        private void SubscribeToChanges()
        {
            Observables.Add(
                Wizard.OnPropertyChanges(w => w.IsCsaGenerated)
                    .Subscribe(value =>
                    {
                        // When CSA generation changes, the step's enabled state is refreshed and
                        // attachments are loaded if the list is empty.
                        RaisePropertyChanged(nameof(IsDisabled));
                        GetAttachments();
                        IsBusy = false;
                    })
            );

            Observables.Add(
                Wizard.OnPropertyChanges(w => w.IsCoverLetterGenerated)
                    .Subscribe(value =>
                    {
                        // A new cover letter changes the server's attachment set, so the list is
                        // cleared to make GetAttachments fetch again.
                        Attachments.Clear();
                        GetAttachments();
                        IsBusy = false;
                    })
            );

            Observables.Add(
                Attachments.OnCollectionItemPropertyChange(a => a.IsSelected)
                    .Subscribe(value =>
                    {
                        // Selection changes drive the print and remove commands, so the properties
                        // they depend on are refreshed.
                        RaisePropertyChanged(nameof(IsAttachmentsSelected));
                        RaisePropertyChanged(nameof(CanRemoveAttachments));
                    })
            );
        }
    }
}
