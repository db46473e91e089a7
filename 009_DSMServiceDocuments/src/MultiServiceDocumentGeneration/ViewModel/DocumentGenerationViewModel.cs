/*
 * Tracks one service document through generation, preview and printing for a list that handles
 * several documents at once. The constructor resolves the concrete document through
 * ServiceDocumentDispatcher and builds the preview, print and error-details commands. Generation
 * or printing, run synchronously or on a task, records its outcome in GenerationStatus and
 * ErrorDetails. Each run then re-announces the derived visibility and success properties and
 * raises GenerationFinished for the owning list. Preview and print are gated on
 * DocumentGenerationSucceeded, so GenerateAndStoreServiceDocument has to reach Passed or
 * PassedWithWarnings before either can be used.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CrystalDecisions.Shared;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using VALTEMEX.WPF.Core;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.DocumentGeneration;
using Visibility = System.Windows.Visibility;

namespace DSMServiceDocuments.MultiServiceDocumentGeneration.ViewModel
{
    internal class DocumentGenerationViewModel : DSMBaseViewModel
    {
        private readonly GenerationConfiguration configuration;
        private readonly ExportFormatType exportFormat;
        private readonly string userName;
        private string errorDetails;
        private GenerationStatus generationStatus;
        private bool printWithoutTechnicianSignature;
        private bool selected;

        public DocumentGenerationViewModel(string userName, IServiceDocumentQueue inputServiceDocumentFile,
                                           ServiceDocument serviceDocumentDefinition,
                                           ServiceDocumentConfiguration serviceDocumentConfiguration,
                                           GenerationConfiguration configuration, ExportFormatType exportFormat, bool isSapEnabled)
        {
            this.userName = userName;
            this.configuration = configuration;
            this.exportFormat = exportFormat;

            // Every command below reads this resolved document, so it is assigned before any of
            // them is built.
            ServiceDocument =
                ServiceDocumentDispatcher.GetServiceDocument(inputServiceDocumentFile, serviceDocumentDefinition,
                                                             serviceDocumentConfiguration, isSapEnabled);
            PreviewGeneratedDocumentCommand = new DelegateCommand(
                () =>
                    {
                        // With ErrorDialog set, the shell opens the generated file in whatever
                        // program is registered for it, and Windows can show its own error dialog
                        // if that fails.
                        var startInfo = new ProcessStartInfo
                            {
                                FileName = ServiceDocument.GeneratedReportFilePath,
                                ErrorDialog = true
                            };

                        try
                        {
                            Process.Start(startInfo);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(string.Format("Multiple Document Generation - Document View Failed:{0}{1}",
                                                       Environment.NewLine, ex));
                            MessageBox.Show(ex.Message,
                                            TranslationDictionary.GetText("MULTI_DOCUMENT_GENERATION_MESSAGEBOX_CAPTION"),
                                            MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    },
                () => DocumentGenerationSucceeded);

            // Printing uses the same can-execute condition as preview, so a document whose
            // generation failed or is still pending cannot be printed.
            PrintGeneratedReportCommad = new DelegateCommand(PrintGeneratedDocument,
                       () => DocumentGenerationSucceeded);

            ShowErrorDetailsCommand = new DelegateCommand(() =>
            MessageBox.Show(ErrorDetails,
                            TranslationDictionary.GetText("MULTI_DOCUMENT_GENERATION_MESSAGEBOX_CAPTION"),
                            MessageBoxButton.OK, MessageBoxImage.Hand));
        }

        public async Task GenerateAndStoreServiceDocumentAsync()
        {
            await Task.Factory.StartNew(GenerateAndStoreServiceDocument);
        }

        /// <summary>
        /// While printing, the status is switched to Pending so that the success-dependent
        /// properties report false and the progress indicator shows. The finally block then
        /// restores a final status.
        /// </summary>
        public void PrintGeneratedDocument()
        {
            GenerationStatus oldState = GenerationStatus;
            GenerationStatus = GenerationStatus.Pending;
            RaiseAfterGenerationFinished();

            try
            {
                if (PrintWithoutTechnicianSignature)
                {
                    ServiceDocument.PrintGeneratedDocumentWithoutTechnicianSignature(configuration.PrinterName,
                                                                                     userName, configuration, exportFormat);
                }
                else
                {
                    ServiceDocument.PrintGeneratedDocument(configuration.PrinterName);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Multiple Document Generation - Document Print Failed:{0}{1}",
                                           Environment.NewLine, ex));
                // The message is appended, not assigned, so a warning left by generation stays
                // visible next to the print error.
                ErrorDetails += ex.Message;
                GenerationStatus = GenerationStatus.PrintFailed;
            }

            finally
            {
                // Whichever of the current status and the pre-print status has the larger
                // underlying enum value is kept. A successful print leaves Pending here and is
                // compared with the earlier result, while PrintFailed is compared the same way.
                // Reordering the GenerationStatus members therefore changes which status survives.
                GenerationStatus = (GenerationStatus)Math.Max((int)GenerationStatus, (int)oldState);
                RaiseAfterGenerationFinished();
            }
        }

        public async Task PrintGeneratedDocumentAsync()
        {
            // The synchronous print runs on a task-pool thread, so the property and event
            // notifications it raises come from that thread.
            await Task.Factory.StartNew(PrintGeneratedDocument);
        }

        public event EventHandler GenerationFinished;
        public event EventHandler SelectionChanged;

        protected virtual void OnGenerationFinished()
        {
            if (GenerationFinished != null)
                GenerationFinished(this, EventArgs.Empty);
        }

        protected virtual void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The outcome is classified three ways. A normal run gives Passed. A
        /// ServiceEventNotDefinedException gives PassedWithWarnings and keeps the message. Any
        /// other exception gives Failed. Both success outcomes mark the item Selected, but a
        /// failure leaves Selected unchanged.
        /// </summary>
        public void GenerateAndStoreServiceDocument()
        {
            try
            {
                // Error text from any earlier run is cleared first, which also hides the
                // error-details button until a new message arrives.
                ErrorDetails = "";
                GenerationStatus = GenerationStatus.Pending;
                // ProgressVisible has no setter of its own, so it is announced here so that the
                // view shows progress for the Pending status just set.
                RaisePropertyChanged("ProgressVisible");
                ServiceDocument.Generate(userName, configuration, exportFormat);
                GenerationStatus = GenerationStatus.Passed;
                Selected = true;                
            }
            catch (ServiceEventNotDefinedException exception)
            {
                Logger.Error(exception.ToString());
                ErrorDetails = exception.Message;
                // A missing service event is treated as non-fatal. The document still counts as
                // generated, so preview and print stay available.
                GenerationStatus = GenerationStatus.PassedWithWarnings;
                Selected = true;
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Multiple Document Generation - Document Generation Failed:{0}{1}", Environment.NewLine, ex));
                ErrorDetails = ex.Message;
                GenerationStatus = GenerationStatus.Failed;                
            }
            finally
            {
                // This runs on every outcome, so listeners always learn that the attempt ended and
                // re-read the derived properties.
                RaiseAfterGenerationFinished();                
            }
        }

        /// <summary>
        /// These four properties are computed from GenerationStatus or ErrorDetails and raise no
        /// notification themselves, so they are announced together here before the event fires.
        /// </summary>
        private void RaiseAfterGenerationFinished()
        {
            RaisePropertyChanged("ShowErrorDetails");
            RaisePropertyChanged("DocumentPreviewVisible");
            RaisePropertyChanged("DocumentGenerationSucceeded");
            RaisePropertyChanged("ProgressVisible");

            OnGenerationFinished();
        }

        public bool DocumentGenerationSucceeded
        {
            get
            {
                // The success check works by excluding states, so any status not listed here,
                // including PrintFailed, counts as success.
                return GenerationStatus != GenerationStatus.Failed && GenerationStatus != GenerationStatus.NotStarted &&
                    GenerationStatus != GenerationStatus.Pending;
            }
        }

        public Visibility DocumentPreviewVisible
        {
            get
            {
                if (!DocumentGenerationSucceeded) return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

        public string ErrorDetails
        {
            get { return errorDetails; }
            set
            {
                errorDetails = value;
                RaisePropertyChanged("ErrorDetails");
            }
        }

        public GenerationStatus GenerationStatus
        {
            get { return generationStatus; }
            set
            {
                generationStatus = value;
                RaisePropertyChanged("GenerationStatus");
            }
        }

        public ICommand PreviewGeneratedDocumentCommand { get; private set; }
        public ICommand PrintGeneratedReportCommad { get; private set; }

        public bool PrintWithoutTechnicianSignature
        {
            get { return printWithoutTechnicianSignature; }
            set
            {
                printWithoutTechnicianSignature = value;
                RaisePropertyChanged("PrintWithoutTechnicianSignature");
            }
        }

        public Visibility ProgressVisible
        {
            get
            {
                // The progress indicator is shown only for Pending, the state used both during
                // generation and during printing.
                if (GenerationStatus != GenerationStatus.Pending)
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
        }


        public bool Selected
        {
            get { return selected; }
            // SelectionChanged fires on every assignment, even when the value does not change.
            // Each successful generation therefore notifies the owner again.
            set
            {
                selected = value;
                RaisePropertyChanged("Selected");
                OnSelectionChanged();
            }
        }

        public ServiceDocumentBase ServiceDocument { get; private set; }

        public bool ShowErrorDetails
        {
            // The button is shown only when the error text contains something other than
            // whitespace, so the empty string set at the start of generation hides it.
            get { return !string.IsNullOrWhiteSpace(ErrorDetails); }

        }
        public ICommand ShowErrorDetailsCommand { get; private set; }
    }
}
