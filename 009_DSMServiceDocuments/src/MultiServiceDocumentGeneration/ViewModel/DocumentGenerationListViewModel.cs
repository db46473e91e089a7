using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CrystalDecisions.Shared;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.DocumentGeneration;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.WPF.Core;

namespace DSMServiceDocuments.MultiServiceDocumentGeneration.ViewModel
{
    /// <summary>
    /// Second screen of the multi-document wizard: one entry per selected document. Generate runs the
    /// documents one after another (PDF, data file, readable copy, queue entry, service events), Print
    /// prints the selected ones that were generated. While either runs, DocumentGenerationStartedChanged
    /// reports true, and false once it is done.
    /// </summary>
    internal class DocumentGenerationListViewModel : WizardBaseScreen
    {
        private DocumentGenerationListViewModel(IEnumerable<DocumentGenerationViewModel> documents)
        {
            Documents = new ObservableCollection<DocumentGenerationViewModel>(documents);
            GenerateReportsCommand = new DelegateCommand(async () => await RunAsync(GenerateAsync));
            PrintSelectedDocumentsCommand = new DelegateCommand(async () => await RunAsync(PrintSelectedAsync));
            ScreenCompleted = true;
        }

        public static DocumentGenerationListViewModel InitializeDocumentGenerationListViewModel(MultiDocumentGeneraionWizardViewModel wizard,
            IEnumerable<ServiceDocumentConfiguration> documentConfigurations, IEnumerable<IServiceDocumentQueue> selectedDocuments,
            GenerationConfiguration configuration, bool isSapEnabled)
        {
            var masterConfiguration = ServiceDocumentConfigMgr.MasterConfiguration;
            var userName = Utilities.ConfigurationData.UserName;
            return new DocumentGenerationListViewModel(documentConfigurations.Select(c =>
                new DocumentGenerationViewModel(userName, c.DocumentQueue, masterConfiguration[c.DocumentQueue.ServiceDocumentType.SystemName],
                    c, configuration, ExportFormatType.PortableDocFormat, isSapEnabled)));
        }

        public ObservableCollection<DocumentGenerationViewModel> Documents { get; }

        public ICommand GenerateReportsCommand { get; }

        public ICommand PrintSelectedDocumentsCommand { get; }

        public event EventHandler<bool> DocumentGenerationStartedChanged;

        private async Task RunAsync(Func<Task> work)
        {
            DocumentGenerationStartedChanged?.Invoke(this, true);
            try
            {
                await work();
            }
            finally
            {
                DocumentGenerationStartedChanged?.Invoke(this, false);
            }
        }

        private async Task GenerateAsync()
        {
            foreach (var document in Documents)
            {
                await document.GenerateAndStoreServiceDocumentAsync();
            }
        }

        private async Task PrintSelectedAsync()
        {
            foreach (var document in Documents.Where(d => d.Selected && d.DocumentGenerationSucceeded))
            {
                await document.PrintGeneratedDocumentAsync();
            }
        }
    }
}
