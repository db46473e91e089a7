using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using CrystalDecisions.Shared;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.Data;
using DSMServiceDocuments.DocumentGeneration;
using DSMServiceDocuments.DocumentGeneration.V2;
using DSMServiceDocuments.MultiServiceDocumentGeneration.ViewModel;
using DSMServiceDocuments.View;
using Microsoft.Practices.ServiceLocation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using VALTEMEX.Service.Proxy;
using DelegateCommand = VALTEMEX.WPF.Core.DelegateCommand;

namespace DSMServiceDocuments.ViewModel
{
    /// <summary>
    /// The service document wizard. It is opened for a device (a new document with the device's input
    /// values), for a queued document (resumed, or previewed for printing), or for neither (a new
    /// document from a pending input file). Its pages come in this order: report type, input file (not
    /// when started from a device), devices, report settings; a queued document opens at its settings.
    /// Each page is made when the wizard moves on to it, from the choices of the pages before; the
    /// current page must be valid to go on. Finish generates the document as the multi-document wizard
    /// does (DocumentGenerationViewModel), or, for a print preview, shows the document's preview.
    /// </summary>
    public class ServiceDocumentWizardViewModel : INotifyPropertyChanged
    {
        private ServiceDocumentWizardViewModelBase _currentPage;

        public ServiceDocumentWizardViewModel(bool isSap, DeviceInputModeData deviceInputModeData)
        {
            IsSapEnabled = isSap;
            DeviceInputModeData = deviceInputModeData;
            Start();
        }

        public ServiceDocumentWizardViewModel(bool isSap, IServiceDocumentQueue serviceDocumentQueue, bool isPrintPreview = false)
        {
            IsSapEnabled = isSap;
            ServiceDocumentQueue = serviceDocumentQueue;
            IsPrintPreview = isPrintPreview;
            Start();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSapEnabled { get; }

        /// <summary>
        /// The device the new document is for, when the wizard is opened from a device.
        /// </summary>
        public DeviceInputModeData DeviceInputModeData { get; }

        /// <summary>
        /// The queued document to resume or preview; null starts a new document, whose queue entry is
        /// the chosen input file, or a new entry for the device.
        /// </summary>
        public IServiceDocumentQueue ServiceDocumentQueue { get; private set; }

        public bool IsPrintPreview { get; }

        /// <summary>
        /// The pages shown so far, in order; the pages after the current one are dropped when the wizard
        /// moves on from it again.
        /// </summary>
        public ObservableCollection<ServiceDocumentWizardViewModelBase> Pages { get; } = new ObservableCollection<ServiceDocumentWizardViewModelBase>();

        public ServiceDocumentWizardViewModelBase CurrentPage
        {
            get { return _currentPage; }
            private set
            {
                _currentPage = value;
                RaisePropertyChanged(nameof(CurrentPage));
                RaisePropertyChanged(nameof(CanMoveNext));
                RaisePropertyChanged(nameof(CanMoveBack));
                RaisePropertyChanged(nameof(CanFinish));
            }
        }

        /// <summary>
        /// The report type: chosen on its page, or the queued document's.
        /// </summary>
        public ServiceDocument SelectedServiceDocument { get; private set; }

        public ServiceDocumentData ServiceDocumentData { get; private set; }

        public ServiceDocumentConfiguration ServiceDocumentConfiguration { get; private set; }

        public bool CanMoveNext => !IsLastPage && IsCurrentPageValid();

        public bool CanMoveBack => Pages.IndexOf(CurrentPage) > 0;

        public bool CanFinish => IsLastPage && IsCurrentPageValid();

        public ICommand NextCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand FinishCommand { get; private set; }

        /// <summary>
        /// The generation Finish ran; null before.
        /// </summary>
        internal DocumentGenerationViewModel DocumentGeneration { get; private set; }

        private bool IsLastPage => CurrentPage is ReportSettingsPageViewModel;

        /// <summary>
        /// DocGenerator documents keep their configuration under the DocGenerator folder, all others
        /// directly under the service documents folder; each in a folder named after the type.
        /// </summary>
        public static string GetServiceDocumentConfigDirectory(string serviceDocumentTypeName, bool isDocGenerator)
        {
            var configurationFolder = isDocGenerator ? ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath
                                                     : ServiceDocumentsCommonConstants.ServicedocConfigFolderPath;
            return Path.Combine(configurationFolder, serviceDocumentTypeName);
        }

        public void MoveNext()
        {
            if (!CanMoveNext)
                return;

            var next = CreateNextPage(CurrentPage);
            var index = Pages.IndexOf(CurrentPage);
            while (Pages.Count > index + 1)
                Pages.RemoveAt(Pages.Count - 1);
            ShowPage(next);
        }

        public void MoveBack()
        {
            if (!CanMoveBack)
                return;

            CurrentPage = Pages[Pages.IndexOf(CurrentPage) - 1];
        }

        private void Start()
        {
            NextCommand = new DelegateCommand(MoveNext, () => CanMoveNext);
            BackCommand = new DelegateCommand(MoveBack, () => CanMoveBack);
            CancelCommand = new DelegateCommand(() => WPFWindowManager.Instance.CloseWindow(this));
            FinishCommand = new DelegateCommand(Finish, () => CanFinish);

            if (ServiceDocumentQueue != null)
            {
                // A queued document has its type and devices: it opens at its settings.
                SelectedServiceDocument = ServiceDocumentConfigMgr.MasterConfiguration[ServiceDocumentQueue.ServiceDocumentType.SystemName];
                LoadDocument();
                ShowPage(CreateReportSettingsPage());
            }
            else
            {
                ShowPage(new SelectReportTypePageViewModel(ServiceDocumentConfigMgr.MasterConfiguration.ServiceDocuments));
            }
        }

        private ServiceDocumentWizardViewModelBase CreateNextPage(ServiceDocumentWizardViewModelBase page)
        {
            switch (page)
            {
                case SelectReportTypePageViewModel reportTypePage:
                    SelectedServiceDocument = reportTypePage.SelectedServiceDocument;
                    if (DeviceInputModeData == null)
                        return new SelectInputFilePageViewModel();
                    ServiceDocumentQueue = CreateQueueForDevice();
                    return CreateSelectDevicesPage();
                case SelectInputFilePageViewModel inputFilePage:
                    ServiceDocumentQueue = inputFilePage.SelectedServiceFile;
                    return CreateSelectDevicesPage();
                default:
                    return CreateReportSettingsPage();
            }
        }

        private SelectDevicesPageViewModel CreateSelectDevicesPage()
        {
            LoadDocument();
            return new SelectDevicesPageViewModel(ServiceDocumentData,
                ServiceDocumentConfiguration.AllowMultipleDevices ? SelectDevicesPageViewModel.DeviceSelectionMode.MultipleDevices
                                                                  : SelectDevicesPageViewModel.DeviceSelectionMode.SingleDevice,
                true, ServiceDocumentQueue);
        }

        private ReportSettingsPageViewModel CreateReportSettingsPage()
        {
            return new ReportSettingsPageViewModel(ServiceDocumentData, ServiceDocumentConfiguration, ServiceDocumentQueue.ServiceProviderNumber);
        }

        /// <summary>
        /// The document's configuration and data for the chosen type and queue entry, as the
        /// multi-document wizard reads them.
        /// </summary>
        private void LoadDocument()
        {
            var isDocGenerator = SelectedServiceDocument.ServiceTool.Equals("DocGenerator");
            ServiceDocumentConfiguration = new ServiceDocumentConfiguration(ServiceDocumentQueue, SelectedServiceDocument.Configuration.MasterFileName,
                GetServiceDocumentConfigDirectory(SelectedServiceDocument.Name, isDocGenerator), SelectedServiceDocument.Name, isDocGenerator);
            ServiceDocumentData = ServiceDocumentData.InitializeServiceDocument(null, IsSapEnabled, ServiceDocumentQueue);
            ServiceDocumentData.PrintoutDefinitionInfo = ServiceDocumentConfiguration.PrintoutInfo;
        }

        /// <summary>
        /// A new queue entry of the chosen type with the device as its primary device.
        /// </summary>
        private IServiceDocumentQueue CreateQueueForDevice()
        {
            var factory = DSMUtilities.Proxy.Current.Factory;
            var deviceProcess = factory.CreateProxy<IDeviceProcess>();
            var device = DeviceInputModeData.UseProposedValues
                ? deviceProcess.Call(x => x.GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(DeviceInputModeData.CustomerID, DeviceInputModeData.DeviceSerialNumber))
                : deviceProcess.Call(x => x.GetDeviceByCustomerAndSerialNumber(DeviceInputModeData.CustomerID, DeviceInputModeData.DeviceSerialNumber));

            var queue = factory.CreateProxy<IServiceDocumentQueueProcess>().Call(x => x.InitializeServiceDocumentQueue());
            queue.ServiceDocumentType = factory.CreateProxy<IServiceDocumentTypeProcess>()
                .Call(x => x.GetServiceDocumentTypeBySystemName(SelectedServiceDocument.Name));
            queue.PrimaryDevice = device;
            queue.SecondaryDevices = new List<IDevice>();
            queue.CustomerLocationNumber = DeviceInputModeData.CustomerID;
            queue.DeviceSerialNumber = DeviceInputModeData.DeviceSerialNumber;
            queue.DateCreated = DateTime.Now;
            return queue;
        }

        private void ShowPage(ServiceDocumentWizardViewModelBase page)
        {
            Pages.Add(page);
            CurrentPage = page;
        }

        private bool IsCurrentPageValid()
        {
            if (CurrentPage == null)
                return false;
            // The page's validator runs on each check, as the page's own choices raise no change.
            CurrentPage.Validate();
            return CurrentPage.IsValid;
        }

        /// <summary>
        /// Generates and stores the document with the chosen language and provider, as the multi-document
        /// wizard does; a print preview instead renders the queued document to a temporary PDF and shows
        /// it. A generated document is named in the report-created dialog; a failure, or no default printer
        /// to take the printer from, is shown.
        /// </summary>
        private void Finish()
        {
            if (!CanFinish)
                return;

            var settings = (ReportSettingsPageViewModel)CurrentPage;
            if (IsPrintPreview)
            {
                var pdfPath = Path.GetTempFileName() + ".pdf";
                ServiceLocator.Current.GetInstance<IDocumentPreviewGeneratorFactory>()
                    .CreateGenerator(ServiceDocumentQueue.DataFilePath, ServiceDocumentQueue.ServiceDocumentType.SystemName)
                    .GeneratePreview(new CreatePreviewRequest { ServiceDocumentQueue = ServiceDocumentQueue, IncludeSignature = false, PdfTempPath = pdfPath });
                Common.DefaultPrintPDF.ShowAsync(pdfPath);
                WPFWindowManager.Instance.CloseWindow(this);
                return;
            }

            GenerationConfiguration configuration;
            try
            {
                configuration = GenerationConfiguration.Default();
            }
            catch (PrintExceptionWrapper)
            {
                Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_DEFAULT_PRINTER_ERROR"), "", System.Windows.MessageBoxButton.OK);
                return;
            }
            configuration.ServiceProviderNumber = settings.SelectedServiceProvider.ID;
            configuration.Language = new CommonTranslation
            {
                Language = settings.SelectedLanguage,
                TranslationFiles = ServiceDocumentConfiguration.AvailableTranslations
                    .Where(t => string.Equals(t.Language, settings.SelectedLanguage, StringComparison.InvariantCultureIgnoreCase))
                    .Select(t => Tuple.Create(ServiceDocumentQueue.ServiceDocumentType.SystemName, t.FileName))
                    .ToList()
            };

            DocumentGeneration = new DocumentGenerationViewModel(DSMUtilities.Utilities.ConfigurationData.UserName, ServiceDocumentQueue,
                SelectedServiceDocument, ServiceDocumentConfiguration, configuration, ExportFormatType.PortableDocFormat, IsSapEnabled);
            DocumentGeneration.GenerateAndStoreServiceDocument();

            if (!DocumentGeneration.DocumentGenerationSucceeded)
            {
                Microsoft.Windows.Controls.MessageBox.Show(DocumentGeneration.ErrorDetails, "", System.Windows.MessageBoxButton.OK);
                return;
            }

            WPFWindowManager.Instance.CloseWindow(this);
            WPFWindowManager.Instance.ShowDialogWindow(ServiceDocumentsViewList.ReportCreationSuccessful,
                new ReportCreationSuccessfulViewModel { ReportPDFFilePath = DocumentGeneration.ServiceDocument.GeneratedReportFilePath });
        }

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
