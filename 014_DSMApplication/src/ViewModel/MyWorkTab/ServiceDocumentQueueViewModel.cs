/*
 * Wraps one service document queue entry so a work list can show and edit it, passing most
 * properties straight through to the wrapped IServiceDocumentQueue so every edit lands on that
 * object. Display values such as the status letter, localized country and state, tool text and
 * print flags are derived from the entry's status, flags and matching service document
 * configuration. That configuration is looked up by document type system name in the constructor
 * and again each time ServiceDocumentType is set. The primary customer and the tool text are built
 * on first read and then reused, and setting Selected notifies bindings and raises
 * SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELDAVIK.Customers.Legacy.Features;
using BELDAVIK.WPF.Core;
using DSMServiceDocuments.Configuration;
using DSMUtilities;
using DSMUtilities.ServiceTool;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.ServiceDocuments;

namespace DSMApplication.ViewModel.MyWorkTab
{
    public class ServiceDocumentQueueViewModel : DSMBaseViewModel
    {
        #region Private 
        private readonly IServiceDocumentQueue _documentQueue;
        private readonly IEnumerable<ICountry> _countries;
        private readonly IEnumerable<IStateProvince> _states;
        /// <summary>
        /// Built on the first read of PrimaryCustomer and reused afterward; nothing in this class
        /// resets it, so a later change to PrimaryDevice does not change the customer shown.
        /// </summary>
        private Lazy<ReadOnlyCustomerViewModel> _primaryCustomer;

        /// <summary>
        /// Cached "Name: version" text, where null means not yet built; assigning null through
        /// ServiceToolDisplay makes the next read rebuild it.
        /// </summary>
        private string _serviceToolDisplay;

        #endregion

        #region Constructors 
        public ServiceDocumentQueueViewModel(IServiceDocumentQueue documentQueue, 
            IEnumerable<IStateProvince> states, 
            IEnumerable<ICountry> countries)
        {
            _documentQueue = documentQueue;
            _states = states;
            _countries = countries;
            _primaryCustomer = new Lazy<ReadOnlyCustomerViewModel>(() =>
            {
                // The proposed customer wins over the current one, and the result is null when
                // there is no primary device or neither customer is set.
                var customer = _documentQueue.PrimaryDevice?.ProposedCustomer ?? _documentQueue.PrimaryDevice?.Customer;
                if (_documentQueue.PrimaryDevice == null || customer == null)
                    return null;
                return new ReadOnlyCustomerViewModel(customer);
            });
            // Runs before any flag is read, so CanPrint and CanPrintPreview see the configuration
            // from the start.
            UpdateConfiguration();
        }

        #endregion

        #region Private Functions 
        /// <summary>
        /// Builds the display text from the tool name and a version; the version stays empty when
        /// none is found, giving text such as "Name: " with nothing after the colon.
        /// </summary>
        private void UpdateServiceToolDisplay()
        {
            var toolVersion = string.Empty;

            // A tool named DSM in any letter case takes this application's own software version
            // rather than a lookup.
            if (_documentQueue.ServiceTool.Name.Equals("DSM", StringComparison.InvariantCultureIgnoreCase))
            {
                toolVersion = ClientUtilities.Utilities.SoftwareVersion;
            }
            else
            {
                var username = Utilities.GetDsmUserName();
                // For other tools, the first installed tool whose name description matches,
                // ignoring case, supplies its version, but only when that version is non-empty.
                var serviceTool = ServiceToolPaths.Instance.GetServiceTools()
                    .FirstOrDefault(x => x.Name.GetDescription().Equals(_documentQueue.ServiceTool.Name, StringComparison.InvariantCultureIgnoreCase));
                if (serviceTool != null && !string.IsNullOrEmpty(serviceTool.SoftwareVersion))
                {
                    toolVersion = serviceTool.SoftwareVersion;
                }
            }

            _serviceToolDisplay = $"{_documentQueue.ServiceTool.Name}: {toolVersion}";
        }
        private void UpdateConfiguration()
        {

            // Matches configuration names to the document type's system name ignoring case; with
            // no match this is null, so CanPrint holds only for New documents and CanPrintPreview
            // is false.
            ServiceDocumentConfiguration = ServiceDocumentConfigMgr.MasterConfiguration.ServiceDocuments.FirstOrDefault(x => x.Name.Equals(_documentQueue.ServiceDocumentType.SystemName, StringComparison.InvariantCultureIgnoreCase));

            RaisePropertyChanged(() => ServiceDocumentConfiguration);
        }
        #endregion
        #region Public Properties 
        #region ViewModel Support Properties 
        private bool selected;
        public event EventHandler SelectionChanged;

        public bool Selected
        {
            get => selected;
            set
            {
                // Notifies and raises SelectionChanged on every assignment, even when the value is
                // unchanged.
                selected = value;
                RaisePropertyChanged(nameof(Selected));
                OnSelectionChanged();
            }
        }

        #endregion


        #region IServiceDocumentQueue Properties 

        public Identifier<IServiceDocumentQueue> EntityId => _documentQueue.EntityId;

        public string PdfPath
        {
            get => _documentQueue.PdfPath;
            set => _documentQueue.PdfPath = value;
        }

        public string DataFilePath
        {
            get => _documentQueue.DataFilePath;
            set => _documentQueue.DataFilePath = value;
        }

        public string DataFileName
        {
            get
            {
                var dataFilePath = DataFilePath;
                // Gives only the last path segment, so a path ending in "\\data\\doc1.xml" yields
                // "doc1.xml"; a null or empty path gives null.
                return string.IsNullOrEmpty(dataFilePath) ? null : new FileInfo(dataFilePath).Name;
            }
        }

        public string SerialNumber
        {
            get => _documentQueue.SerialNumber;
            set => _documentQueue.SerialNumber = value;
        }
        public string DeviceSerialNumber
        {
            get => _documentQueue.DeviceSerialNumber;
            set => _documentQueue.DeviceSerialNumber = value;
        }

        public string DocumentId
        {
            get => _documentQueue.DocumentId;
            set => _documentQueue.DocumentId = value;
        }

        public string CustomerLocationNumber
        {
            get => _documentQueue.CustomerLocationNumber;
            set => _documentQueue.CustomerLocationNumber = value;
        }

        public string CustomerName
        {
            get => _documentQueue.CustomerName;
            set => _documentQueue.CustomerName = value;
        }

        public string ModelName
        {
            get => _documentQueue.ModelName;
            set => _documentQueue.ModelName = value;
        }

        public string AlternateId
        {
            get => _documentQueue.AlternateId;
            set => _documentQueue.AlternateId = value;
        }


        public ServiceDocumentStatus Status
        {
            get => _documentQueue.Status;
            set => _documentQueue.Status = value;
        }

        /// <summary>
        /// Only new documents that are not canceled can be selected.
        /// </summary>
        public bool AllowSelection => Status == ServiceDocumentStatus.New && !IsCanceled;

        public string DisplayStatus
        {
            get
            {
                // Canceled outranks transferred, which outranks status, so a canceled complete
                // document shows "C" rather than "F".
                if (IsCanceled)
                    return "C";

                if (IsTransferred)
                    return "T";

                switch (Status)
                {
                    case ServiceDocumentStatus.Complete:
                        return "F";
                    case ServiceDocumentStatus.New:
                        return "I";
                    case ServiceDocumentStatus.InProgress:
                        return "S";
                    // Any status other than Complete, New or InProgress shows "N".
                    default:
                        return "N";
                }

            }
        }

        public DateTime LastUpdated
        {
            get => _documentQueue.LastUpdated;
            set => _documentQueue.LastUpdated = value;
        }

        public ReadOnlyCustomerViewModel PrimaryCustomer => _primaryCustomer.Value;
        public string DisplayedSerialNumber => _documentQueue.PrimaryDevice?.ProposedSerialNumber ?? _documentQueue.PrimaryDevice?.SerialNumber;
        public string DisplayedCountry
        {
            get
            {
                if (PrimaryCustomer != null)
                {
                    // Matches the customer's stored country text to a country description and
                    // shows its localized form; with no match the stored text is returned
                    // unchanged, and with no customer the result is null.
                    var country = _countries.FirstOrDefault(x => x.Description == PrimaryCustomer.Country);
                    if (country != null)
                        return country.LocalizedDescription;
                }
                return PrimaryCustomer?.Country;
            }
        }
        public string DisplayedStateProvince
        {
            get
            {
                if (PrimaryCustomer != null)
                {
                    // Same lookup as the country, against the state and province list.
                    var state = _states.FirstOrDefault(x => x.Description == PrimaryCustomer.StateProvince);
                    if (state != null)
                        return state.LocalizedDescription;
                }
                return PrimaryCustomer?.StateProvince;
            }
        }

        public IDevice PrimaryDevice
        {
            get => _documentQueue.PrimaryDevice;
            set => _documentQueue.PrimaryDevice = value;
        }

        public List<IDevice> SecondaryDevices
        {
            get => _documentQueue.SecondaryDevices;
            set => _documentQueue.SecondaryDevices = value;
        }

        public IServiceTool ServiceTool
        {
            get => _documentQueue.ServiceTool;
            set => _documentQueue.ServiceTool = value;
        }

        public string ServiceToolDisplay
        {
            get
            {
                // Built only on first read, so later changes to ServiceTool do not update this
                // text until it is reset to null.
                if (_serviceToolDisplay == null)
                    UpdateServiceToolDisplay();
                return _serviceToolDisplay;
            }
            set => _serviceToolDisplay = value;
        }

        public DateTime DateCreated
        {
            get => _documentQueue.DateCreated;
            set => _documentQueue.DateCreated = value;
        }

        public string FilePath
        {
            get => _documentQueue.FilePath;
            set => _documentQueue.FilePath = value;
        }

        public IServiceDocumentType ServiceDocumentType
        {
            get => _documentQueue.ServiceDocumentType;
            set
            {
                _documentQueue.ServiceDocumentType = value;
                // The type is stored first because UpdateConfiguration reads its system name for
                // the lookup.
                UpdateConfiguration();
            }
        }

        /// <summary>
        /// Assigning this directly raises no change notification here; only UpdateConfiguration
        /// raises one after its lookup.
        /// </summary>
        public ServiceDocument ServiceDocumentConfiguration { get; set; }


        public bool IsCanceled
        {
            get => _documentQueue.IsCanceled;
            set => _documentQueue.IsCanceled = value;
        }

        public bool IsPrinted
        {
            get => _documentQueue.IsPrinted;
            set => _documentQueue.IsPrinted = value;
        }

        public bool IsTransferred
        {
            get => _documentQueue.IsTransferred;
            set => _documentQueue.IsTransferred = value;
        }

        /// <summary>
        /// True for a completed document that has not been transferred.
        /// </summary>
        public bool IsNotTransferred => !_documentQueue.IsTransferred && _documentQueue.Status == ServiceDocumentStatus.Complete;
        /// <summary>
        /// True while the document is neither complete nor transferred; both this flag and
        /// IsNotTransferred are false once the document has been transferred.
        /// </summary>
        public bool IsTransferNotAvailable => _documentQueue.Status != ServiceDocumentStatus.Complete && !_documentQueue.IsTransferred;

        /// <summary>
        /// New documents can always be printed; in-progress ones only when a configuration exists,
        /// allows printing in progress, and names a tool other than DocGenerator. A new document
        /// with a DocGenerator configuration makes both this flag and CanPrintPreview true.
        /// </summary>
        public bool CanPrint => Status == ServiceDocumentStatus.New
                                || (Status == ServiceDocumentStatus.InProgress && ServiceDocumentConfiguration != null &&
                                    ServiceDocumentConfiguration.Configuration.PrintInProgress &&
                                    ServiceDocumentConfiguration.ServiceTool != "DocGenerator");

        /// <summary>
        /// Return true if printer is DocGenerator and service document can be printed, false otherwise.
        /// </summary>
        public bool CanPrintPreview => ServiceDocumentConfiguration != null &&
                    ServiceDocumentConfiguration.ServiceTool == "DocGenerator" &&
                                (Status == ServiceDocumentStatus.New ||
                                 (Status == ServiceDocumentStatus.InProgress && ServiceDocumentConfiguration.Configuration.PrintInProgress));

        /// <summary>
        /// A completed document with no PDF path gets neither this label nor the printable form.
        /// </summary>
        public bool ShowDocumentIdLabel => (Status == ServiceDocumentStatus.InProgress || Status == ServiceDocumentStatus.New) && string.IsNullOrEmpty(PdfPath);

        /// <summary>
        /// Any non-empty PDF path shows the printable form, whatever the status.
        /// </summary>
        public bool ShowDocumentIdPrintable => !string.IsNullOrEmpty(PdfPath);

        #endregion


        #endregion
        #region Public Functions 

        /// <summary>
        /// Returns the same object that every pass-through setter writes to, so changes made
        /// through it and through this view model affect one entry.
        /// </summary>
        public IServiceDocumentQueue ServiceDocumentQueue()
        {
            return _documentQueue;
        }
        #endregion

        #region Event Handlers 

        /// <summary>
        /// Virtual so derived view models can add work when selection changes.
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
