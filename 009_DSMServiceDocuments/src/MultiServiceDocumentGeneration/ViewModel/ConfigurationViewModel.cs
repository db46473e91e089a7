using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.DocumentGeneration;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.MultiServiceDocumentGeneration.ViewModel
{
    /// <summary>
    /// First screen of the multi-document wizard: the printer and the report language for all selected
    /// documents, and whether each document keeps its own service provider. The screen is completed
    /// once a language is chosen.
    /// </summary>
    internal class ConfigurationViewModel : WizardBaseScreen, IHasConfiguration
    {
        private readonly GenerationConfiguration _configuration;
        private readonly List<ServiceDocumentConfiguration> _documentConfigurations;
        private string _selectedLanguage;

        private ConfigurationViewModel(GenerationConfiguration configuration, IEnumerable<ServiceDocumentConfiguration> documentConfigurations)
        {
            _configuration = configuration;
            _configuration.IsDocumentSpecificServiceProvider = true;
            _documentConfigurations = documentConfigurations.ToList();

            Printers = new LocalPrintServer().GetPrintQueues().Select(q => q.FullName).ToList();
            // Only languages every selected document has a translation for can be chosen.
            Languages = _documentConfigurations
                .Select(c => c.AvailableTranslations.Select(t => t.Language))
                .Aggregate((a, b) => a.Intersect(b, StringComparer.InvariantCultureIgnoreCase))
                .Distinct(StringComparer.InvariantCultureIgnoreCase)
                .ToList();
            SelectedLanguage = Languages.FirstOrDefault();
        }

        public static ConfigurationViewModel InitializeScreen(MultiDocumentGeneraionWizardViewModel wizard, GenerationConfiguration configuration,
            IEnumerable<ServiceDocumentConfiguration> documentConfigurations, IEnumerable<IServiceDocumentQueue> selectedDocuments)
        {
            return new ConfigurationViewModel(configuration, documentConfigurations);
        }

        public List<string> Printers { get; }

        public string SelectedPrinter
        {
            get => _configuration.PrinterName;
            set
            {
                _configuration.PrinterName = value;
                RaisePropertyChanged(nameof(SelectedPrinter));
            }
        }

        public List<string> Languages { get; }

        public string SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                _selectedLanguage = value;
                _configuration.Language = string.IsNullOrEmpty(value) ? null : new CommonTranslation
                {
                    Language = value,
                    TranslationFiles = _documentConfigurations
                        .SelectMany(c => c.AvailableTranslations
                            .Where(t => string.Equals(t.Language, value, StringComparison.InvariantCultureIgnoreCase))
                            .Select(t => Tuple.Create(c.DocumentQueue.ServiceDocumentType.SystemName, t.FileName)))
                        .ToList()
                };
                RaisePropertyChanged(nameof(SelectedLanguage));
                ScreenCompleted = _configuration.Language != null;
            }
        }

        public bool IsDocumentSpecificServiceProvider
        {
            get => _configuration.IsDocumentSpecificServiceProvider;
            set
            {
                _configuration.IsDocumentSpecificServiceProvider = value;
                RaisePropertyChanged(nameof(IsDocumentSpecificServiceProvider));
            }
        }

        public string ServiceProviderNumber
        {
            get => _configuration.ServiceProviderNumber;
            set
            {
                _configuration.ServiceProviderNumber = value;
                RaisePropertyChanged(nameof(ServiceProviderNumber));
            }
        }

        public GenerationConfiguration GetConfiguration()
        {
            return _configuration;
        }
    }
}
