using System.ComponentModel;
using System.IO;
using DSMServiceDocuments.Configuration;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.ViewModel
{
    /// <summary>
    /// The service document wizard. Only what its callers use is here so far: it is opened for a device
    /// (a new document with the device's input values) or for a queued document (resumed, or previewed
    /// for printing), and it tells where a document type's configuration lives.
    /// </summary>
    public class ServiceDocumentWizardViewModel : INotifyPropertyChanged
    {
        public ServiceDocumentWizardViewModel(bool isSap, DeviceInputModeData deviceInputModeData)
        {
            IsSapEnabled = isSap;
            DeviceInputModeData = deviceInputModeData;
        }

        public ServiceDocumentWizardViewModel(bool isSap, IServiceDocumentQueue serviceDocumentQueue, bool isPrintPreview = false)
        {
            IsSapEnabled = isSap;
            ServiceDocumentQueue = serviceDocumentQueue;
            IsPrintPreview = isPrintPreview;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSapEnabled { get; }

        /// <summary>
        /// The device the new document is for, when the wizard is opened from a device.
        /// </summary>
        public DeviceInputModeData DeviceInputModeData { get; }

        /// <summary>
        /// The queued document to resume or preview; null starts a new document.
        /// </summary>
        public IServiceDocumentQueue ServiceDocumentQueue { get; }

        public bool IsPrintPreview { get; }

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
    }
}
