/*
 * Builds the report-settings wizard page, where the user picks a report language and a service
 * provider. The constructor fills the language list, chooses a default language, loads the current
 * user's service providers and preselects one. Setting SelectedLanguage or SelectedServiceProvider
 * raises the matching event. No handler can be attached before the constructor returns, so the
 * defaults chosen there raise no event. IsValid and the separate validator class apply the same
 * rule: a non-empty language and a provider whose ID is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Castle.Core.Logging;
using DSMServiceDocuments.Common;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.Data;
using DSMUtilities;
using FluentValidation;
using VALTEMEX.WPF.Core.DataModels;
using Microsoft.Practices.ServiceLocation;

namespace DSMServiceDocuments.ViewModel
{
    public class ReportSettingsPageViewModel : ServiceDocumentWizardViewModelBase
    {
        #region Fields

        private List<ServiceProvider> _serviceProviders;
        private ServiceProvider _selectedServiceProvider;
        private List<String> _reportLanguages;
        private String _selectedLanguage;

        #endregion Fields

        #region Constructors

        public ReportSettingsPageViewModel(ServiceDocumentData serviceDocumentData,
            ServiceDocumentConfiguration serviceDocumentConfiguration, String docServiceProvider)
        {
            var logger = ServiceLocator.Current.GetInstance<ILogger>();
            // The language source depends on whether the document has a printout definition.
            // Without one, the languages come from the configuration's translations. With one,
            // each supported CertificateLanguage value is turned into a string by the enum
            // converter.
            if (serviceDocumentData.PrintoutDefinitionInfo == null)
            {
                logger.Info($"ReportSettingsPageViewModel: Choosing old report flow. Avaiulable translations: {serviceDocumentConfiguration?.AvailableTranslations?.Count}");
                foreach (ReportTranslation translation in serviceDocumentConfiguration.AvailableTranslations)
                {
                    ReportLanguages.Add(translation.Language);
                }
            }
            else
            {
                var enumConverter = ServiceLocator.Current.GetInstance
                    <PRIRONOR.ValueMap.EnumConverting.IEnumConverter<PRIRONOR.Certificates.Metadata.CertificateLanguage>>();
                foreach (var cl in serviceDocumentData.PrintoutDefinitionInfo.Value.SupportedLanguages)
                {
                    ReportLanguages.Add(enumConverter.ConvertToString(cl));
                }
            }

            //Setting current language as default selection -- return first if not in available
            String currentCultureLanguage = CultureInfo.CurrentCulture.ThreeLetterWindowsLanguageName.ToUpper();

            // Default language order: the current culture's uppercased Windows three-letter name,
            // then "ENU", then the first entry. For example, a German culture gives "DEU" and is
            // chosen only if the list holds it. An empty list leaves the selection null, so
            // IsValid is false.
            if (ReportLanguages.Contains(currentCultureLanguage))
            {
                SelectedLanguage = currentCultureLanguage;
            }
            else if (ReportLanguages.Contains("ENU"))
            {
                SelectedLanguage = "ENU";
            }
            else
            {
                SelectedLanguage = ReportLanguages.FirstOrDefault();
            }

            //Getting the service providers from the User Service Provider Link entity
            String cmUserName = Utilities.GetDsmUserName();

            // Providers are de-duplicated by ID. If the user is linked to the same
            // ServiceProviderId twice, only the first entry's names and addresses are kept.
            foreach (Utilities.ServiceProvider serviceProvider in Utilities.GetServiceProvidersForUser(cmUserName))
            {
                var sp = ServiceProviders.FirstOrDefault(provider => provider.ID == serviceProvider.ServiceProviderId);

                if (sp == null)
                    ServiceProviders.Add(new ServiceProvider
                    {
                        ID = serviceProvider.ServiceProviderId,
                        ProviderName = serviceProvider.ServiceProviderName,
                        Name = serviceProvider.ServiceTerritory,
                        ReportAddress1 = serviceProvider.ReportAddress1,
                        ReportAddress2 = serviceProvider.ReportAddress2,
                        ReportAddress3 = serviceProvider.ReportAddress3,
                        ReportAddress4 = serviceProvider.ReportAddress4,
                        ReportAddressTitle = serviceProvider.ReportAddressTitle
                    });
            }

            //Setting Service Provider according to default service provider from UserInformation entity
            var serviceProviderId = Utilities.GetUserInformation(cmUserName).DefaultServiceProvider;
            // When the document already names a provider, the user cannot change it, and that ID
            // replaces the user's default.
            EnableServiceProviderChange = string.IsNullOrEmpty(docServiceProvider);

            if (!EnableServiceProviderChange)
                serviceProviderId = docServiceProvider;

            // The match uses exact, case-sensitive string equality. If no provider matches,
            // SelectedServiceProvider stays null and the page is not valid.
            if (!String.IsNullOrEmpty(serviceProviderId))
            {
                foreach (ServiceProvider serviceProvider in ServiceProviders)
                {
                    if (serviceProvider.ID.Equals(serviceProviderId))
                    {
                        SelectedServiceProvider = serviceProvider;

                        break;
                    }
                }
            }
        }

        #endregion Constructors

        #region Events

        public event ReportLanguageSelectedEventHandler ReportLanguageSelected;
        public event ServiceProviderSelectedEventHandler ServiceProviderSelected;

        #endregion Events

        #region Properties

        public Boolean EnableServiceProviderChange { get; set; }

        public override String DisplayName
        {
            get { return ServiceDocumentWizardPageTitle.REPORT_SETTINGS; }
        }

        public override bool IsValid
        {
            get
            {
                return !String.IsNullOrEmpty(SelectedLanguage) && SelectedServiceProvider != null &&
                       !String.IsNullOrEmpty(SelectedServiceProvider.ID);
            }
        }

        public List<String> ReportLanguages
        {
            // Created lazily, so the constructor can add languages before anything assigns the
            // list.
            get { return _reportLanguages ?? (_reportLanguages = new List<String>()); }
        }

        public String SelectedLanguage
        {
            get { return _selectedLanguage; }
            // The event fires on every assignment, even when the value is unchanged.
            set
            {
                _selectedLanguage = value;

                if (ReportLanguageSelected != null)
                    ReportLanguageSelected(value);
            }
        }

        public ServiceProvider SelectedServiceProvider
        {
            get { return _selectedServiceProvider; }
            // Like SelectedLanguage, there is no change check; null is passed to handlers as is.
            set
            {
                _selectedServiceProvider = value;

                if (ServiceProviderSelected != null)
                    ServiceProviderSelected(value);
            }
        }

        public List<ServiceProvider> ServiceProviders
        {
            // Lazily created for the same reason as ReportLanguages: the constructor adds to it
            // directly.
            get { return _serviceProviders ?? (_serviceProviders = new List<ServiceProvider>()); }
        }

        #endregion Properties

        public delegate void ReportLanguageSelectedEventHandler(String reportLanguage);
        public delegate void ServiceProviderSelectedEventHandler(ServiceProvider serviceProvider);
    }

    /// <summary>
    /// Expresses the same rule as IsValid as FluentValidation rules. The Must check runs only on a
    /// provider that passed the null checks.
    /// </summary>
    public class ReportSettingsPageViewModelValidation : AbstractValidator<ReportSettingsPageViewModel>
    {
        #region Constructors

        private ReportSettingsPageViewModelValidation()
        {
            RuleFor(x => x.SelectedLanguage).NotEmpty().NotNull();
            RuleFor(x => x.SelectedServiceProvider).NotEmpty().NotNull()
                .Must(x => !String.IsNullOrEmpty(x.ID));
        }

        #endregion Constructors
    }
}
