/*
 * Backs the wizard page where the user picks a report type from the approved service documents and
 * a service provider. The constructor wraps the documents in an observable collection and groups
 * them by ServiceType through its default collection view. It also loads the current user's
 * service providers without duplicate IDs and preselects the user's default provider. Choosing a
 * weighing document is refused with a message box when IsDeviceValidForWeighing marks the device
 * as not valid, and IsValid applies the same test. Setting the provider raises
 * ServiceProviderSelected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using BELDAVIK.WPF.Core.Common;
using DSMServiceDocuments.Common;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.Data;
using DSMUtilities;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.ServiceDocuments;


namespace DSMServiceDocuments.ViewModel
{
    public class SelectReportTypePageViewModel : ServiceDocumentWizardViewModelBase
    {

        public SelectReportTypePageViewModel(ServiceDocument[] approvedServiceDocuments)
        {
            ApprovedServiceDocuments = new ObservableCollection<ServiceDocument>(approvedServiceDocuments);
            // The default view is shared by every control bound to ApprovedServiceDocuments, so
            // the grouping set here shows in all of them.
            var collectionView = CollectionViewSource.GetDefaultView(ApprovedServiceDocuments);
            GroupByServiceTypeCommand = new BELDAVIK.WPF.Core.Common.GroupByCommand(GroupingColumns, "ServiceType");
           
            // Each change to GroupingColumns rebuilds all group descriptions from scratch. The
            // handler is attached before the default grouping command runs, so whatever that
            // command puts into GroupingColumns reaches the view.
            GroupingColumns.CollectionChanged += delegate(object s, NotifyCollectionChangedEventArgs e)
            {
                collectionView.GroupDescriptions.Clear();
                foreach (var groupDesc in GroupingColumns)
                {
                    collectionView.GroupDescriptions.Add(new PropertyGroupDescription(groupDesc));
                }
            };

            // Default the grouping
            GroupByServiceTypeCommand.Execute(null);
            var stationId = DSMUtilities.Utilities.GetDsmUserName();
            foreach (var serviceProvider in DSMUtilities.Utilities.GetServiceProvidersForUser(stationId))
            {
                // Providers are deduplicated by ID. If the user has two entries with the same
                // provider ID but different territories, only the first entry's territory becomes
                // Name.
                var item = ServiceProviders.FirstOrDefault(provider => provider.ID == serviceProvider.ServiceProviderId);
                if (item == null)
                {
                    ServiceProviders.Add(new ServiceProvider{ID = serviceProvider.ServiceProviderId, ProviderName = serviceProvider.ServiceProviderName, Name = serviceProvider.ServiceTerritory});
                }
               
            }
            var userInfo = DSMUtilities.Utilities.GetUserInformation(stationId);
            var defaultSupplyProvider = userInfo.DefaultServiceProvider;
            // The default provider is matched by ID. If no loaded provider matches,
            // SelectedServiceProvider stays null. Handlers can only subscribe after construction,
            // so they are not told about this default and must read the property.
            if (!string.IsNullOrEmpty(defaultSupplyProvider))
            {
                foreach (var serviceProvider in ServiceProviders)
                {
                    // select service provider
                    if (serviceProvider.ID.Equals(defaultSupplyProvider))
                    {

                        SelectedServiceProvider = serviceProvider;
                        break;

                    }
                }
            }

        }

        private ServiceDocument _selectedServiceDocument;

        //Buisness rules for "Weighing Certificates"
        private static readonly IEnumerable<string> WeighingCertificateGroup = new List<string>() {"ACC"};

        private static readonly IEnumerable<string> WeighingCertificates = new List<string>() {"EP"};

        public ServiceDocument SelectedServiceDocument
        {
            get { return _selectedServiceDocument; }
            set
            {

                if (value != null)
                {
                    // The weighing check applies when the document's Group is in
                    // WeighingCertificateGroup or its Name is in WeighingCertificates.
                    if (WeighingCertificateGroup.Contains(value.Group) || WeighingCertificates.Contains(value.Name))
                    {
                        // Because "!" binds before "??", the check is: null tuple gives null, then
                        // false, so the document is allowed. Item1 false gives true, so the
                        // selection is blocked. Only an explicit false result blocks.
                        if (!IsDeviceValidForWeighing?.Item1 ?? false)
                        {
                            // Item2 supplies the message. When Item2 is null, the translated
                            // default text is shown instead.
                            Microsoft.Windows.Controls.MessageBox.Show(IsDeviceValidForWeighing?.Item2 ?? TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_CONFIGURATION_NOT_VALID_FOR_ACC"),
                                "", System.Windows.MessageBoxButton.OK);
                            // Returning early keeps the previous selection unchanged.
                            return;
                        }
                    }
                }
                _selectedServiceDocument = value;
            }
        }

        public ObservableCollection<ServiceDocument> ApprovedServiceDocuments { get; set; }

        public Tuple<bool, string> IsDeviceValidForWeighing { get; set; }

        public override string DisplayName
        {
            get
            {
                return ServiceDocumentWizardPageTitle.SELECT_REPORT_TYPE;
            }
        }

        public override bool IsValid
        {
            get
            {
                if (SelectedServiceDocument != null)
                {
                    if (WeighingCertificateGroup.Contains(SelectedServiceDocument.Group) ||
                        WeighingCertificates.Contains(SelectedServiceDocument.Name))
                    {
                       // A missing validity tuple counts as valid, matching the setter, which also
                       // lets the selection through when the tuple is null.
                       return IsDeviceValidForWeighing?.Item1 ?? true; 
                    }
                    return true;
                }
                return false;

            }
        }
        private ObservableCollection<string> groupingColumns = new ObservableCollection<string>();
       

        public ICommand GroupByServiceTypeCommand { get; private set; }

        public ObservableCollection<string> GroupingColumns 
        {
            get { return groupingColumns; }
        }

        private List<ServiceProvider> _serviceProviders;

        public List<ServiceProvider> ServiceProviders
        {
            // Created lazily so the constructor's Add calls never see null.
            get { return _serviceProviders ?? (_serviceProviders = new List<ServiceProvider>()); }

        }
        private ServiceProvider _selectedServiceProvider;

        public delegate void ServiceProviderSelectedEventHandler(ServiceProvider serviceProvider);

        public event ServiceProviderSelectedEventHandler ServiceProviderSelected;

        public ServiceProvider SelectedServiceProvider
        {
            get { return _selectedServiceProvider; }
            set
            {
                _selectedServiceProvider = value;
                // Raised on every set, including null or an unchanged value.
                if (ServiceProviderSelected != null)
                {

                    ServiceProviderSelected(value);
                }
            }

        }

    }
}
