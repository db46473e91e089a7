/*
 * Holds the data of one service certificate, builds it from input files, a document queue and
 * service lookups, and serializes it to XML under a Certificate root and also to JSON. The static
 * factories create an instance and then resolve the customer and devices through process proxies.
 * LoadCustomerAndDevicesFromInputFileData also writes the resolved primary and secondary database
 * devices back into the queue. LoadDataForReportHeader then fills the header, provider address,
 * accreditation flags and report data from the rights-management XML returned by the shared static
 * CurrentArmService. Device test data is flattened into dotted keys by GetDeviceServiceData and
 * handed to Device constructors chosen by reflection.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service;
using DSMApplication.Service.Utilities;
using DSMApplication.Service.V1.Assignments;
using Microsoft.Practices.ServiceLocation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using DSMServiceDocuments.Utility;
using DSMUtilities;
using BELDAVIK.WPF.Core;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.TD.Contracts.Assignments;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DSMServiceDocuments.Data
{
    /// <summary>
    /// XmlSerializer writes this type as a Certificate element. Properties marked XmlElement become
    /// child elements and XmlIgnore ones are left out, while JsonIgnore and JsonProperty control
    /// the separate JSON form.
    /// </summary>
    [XmlRoot(ElementName = "Certificate")]
    public class ServiceDocumentData : PropertyNotificationObject
    {
        #region [istFACTS Settings Keys]
        //Address
        private const string AddressHeaderXpath = "//Setting10.1";
        private const string AddressPart1Xpath = "//Setting10.2";
        private const string AddressPart2Xpath = "//Setting10.3";
        private const string AddressPart3Xpath = "//Setting10.4";
        private const string AddressPart4Xpath = "//Setting10.5";

        //Accredited Address
        private const string AccreditedAddressHeaderXpath = "//Setting10.1.A";
        private const string AccreditedAddressPart1Xpath = "//Setting10.2.A";
        private const string AccreditedAddressPart2Xpath = "//Setting10.3.A";
        private const string AccreditedAddressPart3Xpath = "//Setting10.4.A";
        private const string AccreditedAddressPart4Xpath = "//Setting10.5.A";

        //Indirect Address
        private const string IndirectAddressHeaderXpath = "//Setting12.1";
        private const string IndirectAddressPart1Xpath = "//Setting12.2";
        private const string IndirectAddressPart2Xpath = "//Setting12.3";
        private const string IndirectAddressPart3Xpath = "//Setting12.4";
        private const string IndirectAddressPart4Xpath = "//Setting12.5";

        //Acrediatations
        private const string Iso9001Enabled = "//Setting11.1";
        private const string Iso9001Year = "//Setting11.1.1";
        private const string Iso17025Enabled = "//Setting11.2";
        #endregion
        #region [DRM Settings Keys]
        //Date Formatting
        private const string DateFormatDdMmYyyy = "//Setting13.1";
        private const string DateFormatYyyyMmDd = "//Setting13.2";
        private const string DateFormatDdMonYyyy = "//Setting13.3";
        /// <summary>
        /// Joins the assignment tags into one ReportData string under Tags. Readers must split on
        /// this whole three-character sequence, not on a single character.
        /// </summary>
        public const string Separator = "|;|";
        public const string ReportDataTagsKey = "Tags";
        public const string ReportGeneratedDateKey = "ReportGeneratedDate";
        /// <summary>
        /// Composite format whose {0} is a service provider ID. It selects the ServiceProvider
        /// element with a matching ServiceProviderID child under the DSM application's settings. A
        /// null ID is formatted as an empty string.
        /// </summary>
        private const string DrmServiceProviderXpath = "/DRM/ApplicationSettings/Application[@Name='DSM']/ConfigurationSettings/ServiceProviders/ServiceProvider[ServiceProviderID='{0}']";
        /// <summary>
        /// Created once, when the type is first initialized, and shared by all instances and static
        /// helpers. Every rights-document fetch in this class goes through it.
        /// </summary>
        [JsonIgnore]
        public static ICurrentArmService CurrentArmService { get; } = ServiceAccess.GetCurrentArmService();
        #endregion

        #region [Local Data]
        /// <summary>
        /// Template handed to each device built by the parameterless NewDevice. Its runtime type
        /// picks the Device constructor in CreateDevice, and it stays null for instances made with
        /// the two-argument constructor.
        /// </summary>
        private object _serviceData;

        private Header _header;
        private ServiceProvider _serviceProvider;
        private IndirectServiceProvider _indirectServiceProvider;
        private Accredidation _accredidation;
        private Customer _customer;
        private ObservableCollection<Device> _devices;
        /// <summary>
        /// Flat map of report field names to text. LoadReportData gives it a value on every path,
        /// so it is not null after a public constructor runs.
        /// </summary>
        private ObservableDictionary<string, string> _reportData;
        /// <summary>
        /// Any root object of the report. It is exposed unchanged as ReportRoot for JSON and, only
        /// when it is an XmlNode, as ReportXml for XML.
        /// </summary>
        private object _reportRoot;
        #endregion

        #region [Object Model Constructors]
        /// <summary>
        /// Passing true lets Activator use a non-public parameterless constructor. The other Create
        /// helpers below work the same way for their types.
        /// </summary>
        private Header CreateHeader()
        {
            return (Header)Activator.CreateInstance(typeof(Header), true);
        }

        /// <summary>
        /// Read again on each access, so a change of the configured user name applies to the next
        /// rights-document fetch.
        /// </summary>
        private static string _techId => Utilities.ConfigurationData.UserName;

        /// <summary>
        /// Fetches and parses the rights-management XML for the current user on every call, with
        /// nothing cached. LoadXml throws XmlException if the returned text is not well-formed.
        /// </summary>
        private static XmlDocument GetDrmXmlDocument()
        {
            string drm = CurrentArmService.GetRightsManagementData(_techId, DSMApplication.Service.V1.Models.ServiceTools.DSM);
            var drmDoc = new XmlDocument();
            drmDoc.LoadXml(drm);
            return drmDoc;
        }

        /// <summary>
        /// Derives the date pattern from the DRM flags, fetching the rights document anew on each
        /// get. The default is dd-MM-yyyy. The two checks run in order, so when both flags are true
        /// the later one wins and the result is dd-MMM-yyyy.
        /// </summary>
        [JsonIgnore]
        public static string ReportDateFormat
        {
            get
            {
                var drmDoc = GetDrmXmlDocument();
                string dateFormat = "dd-MM-yyyy";
                // These lookups sit outside the try, so a missing flag node throws
                // NullReferenceException instead of falling back to the default.
                string ddMmYyyyDate = drmDoc.SelectSingleNode(DateFormatDdMmYyyy).InnerText;
                string yyyyMmDdDate = drmDoc.SelectSingleNode(DateFormatYyyyMmDd).InnerText;
                string ddMonYyyyDate = drmDoc.SelectSingleNode(DateFormatDdMonYyyy).InnerText;

                try
                {
                    // Convert.ToBoolean accepts only true or false, in any letter case and with
                    // surrounding white space. Other text throws FormatException, which is
                    // swallowed. Example: yyyyMmDd is True and ddMonYyyy is yes, so yyyy-MM-dd is
                    // set, the second parse throws, and yyyy-MM-dd is returned.
                    if (Convert.ToBoolean(yyyyMmDdDate))
                    {
                        dateFormat = "yyyy-MM-dd";
                    }
                    if (Convert.ToBoolean(ddMonYyyyDate))
                    {
                        dateFormat = "dd-MMM-yyyy";
                    }
                }
                catch (FormatException)
                {
                }

                return dateFormat;
            }
        }
        /// <summary>
        /// Fills a provider's report address in layers: first the caller's object or a new one,
        /// then the provider-specific DRM entry for serviceProviderId. Next come the global address
        /// nodes, when forceFSMSettings is set or the logged-in user's default provider equals the
        /// provider's ID. Finally every null or empty field becomes an empty string. A missing drm
        /// argument is fetched here.
        /// </summary>
        public static ServiceProvider GetServiceProviderData(bool forceFSMSettings, string serviceProviderId = null, ServiceProvider serviceProvider = null, XmlDocument drm = null)
        {
            serviceProvider = serviceProvider ?? CreateServiceProvider();
            drm = drm ?? GetDrmXmlDocument();

            var drmT = drm.SelectSingleNode(string.Format(DrmServiceProviderXpath, serviceProviderId));

            // A blank ID keeps any ID already on a passed-in provider, and the default-provider
            // check below then compares that ID.
            if (!string.IsNullOrWhiteSpace(serviceProviderId))
            {
                serviceProvider.ID = serviceProviderId;
            }

            if (drmT != null)
            {
                // Each field is assigned even when its child element is missing. A found entry
                // without, say, ReportAddress2 therefore clears an earlier value to null, which
                // the normalisation below turns into an empty string.
                serviceProvider.ReportAddressTitle = drmT.SelectSingleNode("ReportAddressTitle")?.InnerText;
                serviceProvider.ReportAddress1 = drmT.SelectSingleNode("ReportAddress1")?.InnerText;
                serviceProvider.ReportAddress2 = drmT.SelectSingleNode("ReportAddress2")?.InnerText;
                serviceProvider.ReportAddress3 = drmT.SelectSingleNode("ReportAddress3")?.InnerText;
                serviceProvider.ReportAddress4 = drmT.SelectSingleNode("ReportAddress4")?.InnerText;
            }

            string loggedInTechId = DSMUtilities.Utilities.GetDsmUserName();
            // This layer replaces every field set above, with null where a global node is missing.
            // For the default provider, its own ServiceProvider entry therefore has no effect on
            // the address.
            if (forceFSMSettings || Utilities.GetUserInformation(loggedInTechId).DefaultServiceProvider == serviceProvider.ID)
            {
                serviceProvider.ReportAddressTitle = drm.SelectSingleNode(AddressHeaderXpath)?.InnerText;
                serviceProvider.ReportAddress1 = drm.SelectSingleNode(AddressPart1Xpath)?.InnerText;
                serviceProvider.ReportAddress2 = drm.SelectSingleNode(AddressPart2Xpath)?.InnerText;
                serviceProvider.ReportAddress3 = drm.SelectSingleNode(AddressPart3Xpath)?.InnerText;
                serviceProvider.ReportAddress4 = drm.SelectSingleNode(AddressPart4Xpath)?.InnerText;
            }

            // From here on all five address fields are non-null, so XML output carries them as
            // empty elements instead of dropping them.
            if (string.IsNullOrEmpty(serviceProvider.ReportAddressTitle))
            { serviceProvider.ReportAddressTitle = string.Empty; }

            if (string.IsNullOrEmpty(serviceProvider.ReportAddress1))
            { serviceProvider.ReportAddress1 = string.Empty; }

            if (string.IsNullOrEmpty(serviceProvider.ReportAddress2))
            { serviceProvider.ReportAddress2 = string.Empty; }

            if (string.IsNullOrEmpty(serviceProvider.ReportAddress3))
            { serviceProvider.ReportAddress3 = string.Empty; }

            if (string.IsNullOrEmpty(serviceProvider.ReportAddress4))
            { serviceProvider.ReportAddress4 = string.Empty; }

            return serviceProvider;
        }
        /// <summary>
        /// Returns the plain address from GetServiceProviderData and adds the accredited address.
        /// For the default provider, or when forced, it reads the global accredited nodes;
        /// otherwise it reads the matching provider entry's Accredited children. Missing nodes
        /// yield empty strings. A blank ID or a provider with no DRM entry returns early and leaves
        /// the accredited fields as they were on the passed-in object.
        /// </summary>
        public static ServiceProvider GetAccreditedServiceProviderData(bool forceFSMSettings, string serviceProviderId = null, ServiceProvider serviceProvider = null, XmlDocument drm = null)
        {
            var data = GetServiceProviderData(forceFSMSettings, serviceProviderId, serviceProvider, drm);
            drm = drm ?? GetDrmXmlDocument();
            if (drm == null)
            {
                return data;
            }

            // Same default-provider test as in GetServiceProviderData, repeated with the ID that
            // call settled on.
            if (forceFSMSettings || Utilities.GetUserInformation(DSMUtilities.Utilities.GetDsmUserName()).DefaultServiceProvider == data?.ID)
            {
                data.AccreditedReportAddressTitle = drm.SelectSingleNode(AccreditedAddressHeaderXpath)?.InnerText ?? string.Empty;
                data.AccreditedReportAddress1 = drm.SelectSingleNode(AccreditedAddressPart1Xpath)?.InnerText ?? string.Empty;
                data.AccreditedReportAddress2 = drm.SelectSingleNode(AccreditedAddressPart2Xpath)?.InnerText ?? string.Empty;
                data.AccreditedReportAddress3 = drm.SelectSingleNode(AccreditedAddressPart3Xpath)?.InnerText ?? string.Empty;
                data.AccreditedReportAddress4 = drm.SelectSingleNode(AccreditedAddressPart4Xpath)?.InnerText ?? string.Empty;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(data?.ID))
                {
                    return data;
                }
                var drmT = drm.SelectSingleNode(string.Format(DrmServiceProviderXpath, data.ID));
                if (drmT == null)
                {
                    return data;
                }
                data.AccreditedReportAddressTitle = drmT.SelectSingleNode("AccreditedReportAddressTitle")?.InnerText ?? string.Empty;
                data.AccreditedReportAddress1 = drmT.SelectSingleNode("AccreditedReportAddress1")?.InnerText ?? string.Empty;
                data.AccreditedReportAddress2 = drmT.SelectSingleNode("AccreditedReportAddress2")?.InnerText ?? string.Empty;
                data.AccreditedReportAddress3 = drmT.SelectSingleNode("AccreditedReportAddress3")?.InnerText ?? string.Empty;
                data.AccreditedReportAddress4 = drmT.SelectSingleNode("AccreditedReportAddress4")?.InnerText ?? string.Empty;
            }

            return data;
        }
        /// <summary>
        /// Picks the accredited variant only when the tool name passes IsMcpTool and at least one
        /// accreditation provider reports the document as accredited. Any stops at the first
        /// provider that does, and the array here holds one provider. Every other case gets the
        /// plain address.
        /// </summary>
        private static ServiceProvider GetServiceProvider(ServiceDocumentData data, string serviceTool, bool forceFSMSettings, string serviceProviderId = null, ServiceProvider serviceProvider = null, XmlDocument drm = null)
        {
            IDocumentAccreditationProvider[] documentAccreditationProviders =
            {
                new RootXmlAccreditationProvider()
            };
            if (IsMcpTool(serviceTool) && documentAccreditationProviders.Any(x => x.IsDocumentAccredited(data)))
            {
                return GetAccreditedServiceProviderData(forceFSMSettings, serviceProviderId, serviceProvider, drm);
            }
            return GetServiceProviderData(forceFSMSettings, serviceProviderId, serviceProvider, drm);
        }

        /// <summary>
        /// Static, unlike its neighbours, because the static GetServiceProviderData needs it.
        /// </summary>
        private static ServiceProvider CreateServiceProvider()
        {
            return (ServiceProvider)Activator.CreateInstance(typeof(ServiceProvider), true);
        }

        private IndirectServiceProvider CreateIndirectServiceProvider()
        {
            return (IndirectServiceProvider)Activator.CreateInstance(typeof(IndirectServiceProvider), true);
        }

        private Accredidation CreateAccredidation()
        {
            return (Accredidation)Activator.CreateInstance(typeof(Accredidation), true);
        }

        private Customer CreateCustomer()
        {
            return (Customer)Activator.CreateInstance(typeof(Customer), true);
        }
        /// <summary>
        /// Finds Device's non-public one-argument constructor whose parameter type matches the
        /// runtime type of serviceData: XmlNode, ObservableDictionary, or otherwise JObject. Null
        /// takes the JObject constructor and is passed as a null argument. An object of another
        /// type makes Invoke throw ArgumentException. A missing constructor leaves constructorInfo
        /// null, and Invoke then throws NullReferenceException.
        /// </summary>
        private static Device CreateDevice(object serviceData)
        {
            var deviceType = typeof(Device);
            ConstructorInfo constructorInfo = null;
            if (serviceData is XmlNode)
            {
                constructorInfo = deviceType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new[] { typeof(XmlNode) }, null);
            }
            else if (serviceData is ObservableDictionary<string, string>)
            {
                constructorInfo = deviceType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new[] { typeof(ObservableDictionary<string, string>) }, null);
            }
            else
            {
                constructorInfo = deviceType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new[] { typeof(JObject) }, null);
            }
            var deviceInstance = constructorInfo.Invoke(new[] { serviceData });
            return (Device)deviceInstance;

        }
        /// <summary>
        /// Builds a document for a queued job: inputFile becomes the report root, report data
        /// starts empty, and the customer and devices come from the queue. The queue's
        /// PrimaryDevice must be set. It is added first, then each secondary device in queue order.
        /// This instance has no service-data template, so each device is created through the
        /// JObject constructor with a null argument before the business object is loaded.
        /// </summary>
        public static ServiceDocumentData InitializeServiceDocument(object inputFile, bool isSapEnabled, IServiceDocumentQueue serviceDocumentQueue)
        {
            var serviceDocument = new ServiceDocumentData(null, inputFile);

            IProposedCustomerChange proposedCustomerChange = null;
            // The proposed customer change is looked up only when isSapEnabled is true; otherwise
            // Customer is built with null for it.
            if (isSapEnabled == true)
            {
                proposedCustomerChange = Proxy.Current.Factory.CreateProxy<IProposedCustomerChangeProcess>().Call(x => x.GetProposedCustomerChangeByCustomer(serviceDocumentQueue.PrimaryDevice.Customer.EntityId));
            }
            serviceDocument.Customer = new Customer(serviceDocumentQueue.PrimaryDevice.Customer, proposedCustomerChange);
            serviceDocument.Devices.Add(serviceDocument.NewDevice(serviceDocumentQueue.PrimaryDevice));
            serviceDocument.Devices.AddRange(serviceDocumentQueue.SecondaryDevices.Select(x => serviceDocument.NewDevice(x)));
            return serviceDocument;
        }
        /// <summary>
        /// Builds a document from an init file: the //ReportData node supplies report data and the
        /// report root is null. An absent Customer or CustomerID yields an empty customer ID, which
        /// lets the loader pick the customer itself. Devices come from every Device under a Devices
        /// element.
        /// </summary>
        public static ServiceDocumentData InitializeServiceDocumentForLars(object inputFile, bool isSapEnabled, IServiceDocumentQueue serviceDocumentQueue)
        {
            var serviceDocument = new ServiceDocumentData(inputFile.SelectSingleNode("//ReportData"), null);
            //passing the customer data from Init file to initialize the customer 
            var customerID = inputFile.SelectSingleNode("//Customer")?.SelectSingleNode("CustomerID")?.GetNodeInnerText() ?? string.Empty;
            return LoadCustomerAndDevicesFromInputFileData(serviceDocument, customerID, inputFile.SelectNodes("//Devices/Device"), isSapEnabled, serviceDocumentQueue);
        }
        /// <summary>
        /// Resolves one customer shared by all input devices and loads it into the document. It
        /// then builds one Device per input node from its flattened test data and the matching
        /// database record, and records the database devices in the queue. It throws
        /// ApplicationException when a device has no customer, when no customer covers all devices,
        /// or when a given customerID is not among those that do.
        /// </summary>
        public static ServiceDocumentData LoadCustomerAndDevicesFromInputFileData(ServiceDocumentData serviceDocumentData, string customerID, IEnumerable deviceList, bool isSapEnabled, IServiceDocumentQueue serviceDocumentQueue)
        {
            IProposedCustomerChange proposedCustomerChange;
            Dictionary<string, List<string>> customerIdDeviceSerialNumberListHash = new Dictionary<string, List<string>>();
            List<string> devicesDontHaveCustomerAssociation = new List<string>();
            List<string> inputDeviceSerialNumberList = new List<string>();
            ICustomer reportCustomer;
            List<string> listCustomerIds;
            var customerProxy = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();

            // First pass: maps each customer location number to the serial numbers of the input
            // devices linked to it, and collects serials that have no link.
            foreach (var deviceNode in deviceList)
            {
                var serialNumberNode = deviceNode.SelectSingleNode("SerialNumber");
                string serialNumber = serialNumberNode.GetNodeInnerText();
                inputDeviceSerialNumberList.Add(serialNumber);

                var customers = customerProxy.Call(x => x.GetCustomersAssociatedWithDevice(serialNumber));
                if (customers.Count == 0)
                {
                    devicesDontHaveCustomerAssociation.Add(serialNumber);
                }
                else
                {
                    if (customers.Count > 0)
                    {
                        foreach (var customer in customers)
                        {
                            if (customerIdDeviceSerialNumberListHash.ContainsKey(customer.CustomerLocationNumber))
                            {
                                customerIdDeviceSerialNumberListHash[customer.CustomerLocationNumber].Add(serialNumber);
                            }
                            else
                            {
                                var deviceListData = new List<string> { serialNumber };
                                customerIdDeviceSerialNumberListHash.Add(customer.CustomerLocationNumber, deviceListData);
                            }
                        }
                    }
                }
            }

            // A single device without a customer aborts the whole load before anything is added to
            // the document.
            if (devicesDontHaveCustomerAssociation.Count > 0)
            {
                throw new ApplicationException(TranslationDictionary.GetText("MSGBOX_SERVICEFILE_INPUT_DEVICE_DOESNT_HAVE_CUSTOMER_ASSOCIATED_WITH_IN_DSM"));
            }
            listCustomerIds = new List<string>();

            if (customerIdDeviceSerialNumberListHash.Count > 0)
            {
                // Candidates are customers whose serial list is as long as the input device list.
                // Example: devices A and B, A linked to C1 and C2, B linked to C1. C1 maps to [A,
                // B], length 2, and qualifies, while C2 maps to [A] and is dropped.
                listCustomerIds.AddRange(customerIdDeviceSerialNumberListHash.Keys.Where(customerId => customerIdDeviceSerialNumberListHash[customerId].Count == inputDeviceSerialNumberList.Count));
            }
            if (listCustomerIds.Count == 0)
            {
                throw new ApplicationException(TranslationDictionary.GetText("MSGBOX_SERVICEFILE_INPUT_DEVICES_DOESNT_HAVE_SAME_CUSTOMER_ASSOCIATED_WITH_IN_DSM") + " " + string.Join(",", inputDeviceSerialNumberList));
            }
            if (listCustomerIds.Count > 0)
            {
                // A customer ID from the file must be among the candidates. When none is given,
                // the first candidate key in the dictionary's enumeration order is used.
                if (!string.IsNullOrEmpty(customerID))
                {
                    if (listCustomerIds.IndexOf(customerID) == -1)
                    {
                        string newCustomerMismatchMessage = TranslationDictionary.GetText("MSGBOX_SERVICEFILE_INPUT_CUSTOMER_DOESNT_MATCH_WITH_ASSOCIATED_CUSTOMER_IN_DSM") + " " + string.Join(",", inputDeviceSerialNumberList);

                        // The queue entry is deleted before the exception is thrown, so after this
                        // failure the entry no longer exists.
                        Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>().Call(x => x.DeleteServiceDocumentQueue(serviceDocumentQueue));

                        throw new ApplicationException(newCustomerMismatchMessage);
                    }
                }
                else
                {
                    customerID = listCustomerIds.FirstOrDefault();
                }
            }
            // If no customer is found, Customer keeps the empty object the constructor created.
            reportCustomer = Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetCustomerByLocationNumber(customerID));
            if (reportCustomer != null)
            {
                proposedCustomerChange = null;
                if (isSapEnabled == true) proposedCustomerChange = Proxy.Current.Factory.CreateProxy<IProposedCustomerChangeProcess>().Call(x => x.GetProposedCustomerChangeByCustomer(reportCustomer.EntityId));
                serviceDocumentData.Customer.LoadFromCustomerBO(reportCustomer, proposedCustomerChange);
            }

            var testDictSerializer = new XmlSerializer(typeof(ObservableDictionary<string, string>));
            var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

            // Second pass over the same list, so deviceList must yield the same nodes when
            // enumerated again.
            foreach (var deviceNode in deviceList)
            {
                var devTestDict = new ObservableDictionary<string, string>();
                var deviceServiceDataNode = deviceNode.SelectSingleNode("ServiceData/Tests");
                // An empty prefix makes every key start with the Tests node's name, for example
                // Tests.Test1.A for the first of several Test elements with an A child.
                GetDeviceServiceData("", deviceServiceDataNode, ref devTestDict, null);

                // Uses the static NewDevice, so the instance's service-data template plays no part
                // and the dictionary constructor is chosen.
                var device = NewDevice(devTestDict);

                var serialNumberNode = deviceNode.SelectSingleNode("SerialNumber");
                var terminalSerialNumberNode = deviceNode.SelectSingleNode("TerminalSerialNumber");
                var terminalTypeNode = deviceNode.SelectSingleNode("TerminalType");
                var modelNameNode = deviceNode.SelectSingleNode("ModelName");
                var manufacturerNode = deviceNode.SelectSingleNode("Manufacturer");
                device.SerialNumber = serialNumberNode.GetNodeInnerText();
                device.ModelName = modelNameNode.GetNodeInnerText();
                device.Manufacturer = manufacturerNode.GetNodeInnerText();
                // Terminal fields are set only when their nodes exist, keeping whatever the Device
                // constructor gave them otherwise.
                if (terminalSerialNumberNode != null)
                {
                    device.TerminalSerialNumber = terminalSerialNumberNode.GetNodeInnerText();
                }
                if (terminalTypeNode != null)
                {
                    device.TerminalType = terminalTypeNode.GetNodeInnerText();
                }

                //FB34430: Refresh the tool data from database
                var dBDevice = deviceProxy.Call(x => x.GetDeviceByCustomerAndSerialNumber(customerID, serialNumberNode.GetNodeInnerText().Trim()));

                //Refresh all the information except report data which comes from file
                device.LoadFromDeviceBO(dBDevice);
                // In the branch below, a device becomes PrimaryDevice when none is set or its
                // serial matches; the others are appended to SecondaryDevices, which is not
                // cleared first. Example: with an empty queue and file devices X then Y, X becomes
                // primary and Y secondary.
                serviceDocumentData.Devices.Add(device);

                //serial number mismatch - Input File vs ESD
                if (serviceDocumentQueue.PrimaryDevice == null || serviceDocumentQueue.PrimaryDevice.SerialNumber == dBDevice.SerialNumber)
                {
                    //Primary Device
                    //Pass the primary device back, in case of a secondary device was selected it will be reset below
                    serviceDocumentQueue.PrimaryDevice = dBDevice;
                }
                else
                {
                    //Secondary Device
                    serviceDocumentQueue.SecondaryDevices.Add(dBDevice);
                }
            }

            return serviceDocumentData;
        }
        /// <summary>
        /// Leaves every field at its default, so unlike the public constructors no sub-object,
        /// device list or report data exists yet.
        /// </summary>
        private ServiceDocumentData()
        {
        }

        /// <summary>
        /// Creates empty header, provider, accreditation and customer objects and an empty device
        /// list. There is no service-data template, so NewDevice() later passes null to
        /// CreateDevice.
        /// </summary>
        public ServiceDocumentData(object reportData, object reportRoot)
        {
            _header = CreateHeader();
            _serviceProvider = CreateServiceProvider();
            _indirectServiceProvider = CreateIndirectServiceProvider();
            _accredidation = CreateAccredidation();
            _customer = CreateCustomer();
            LoadReportData(reportData);
            _reportRoot = reportRoot;
            _devices = new ObservableCollection<Device>();
        }

        public ServiceDocumentData(object serviceData, object reportData, object reportRoot)
        {
            _header = CreateHeader();
            _serviceProvider = CreateServiceProvider();
            _indirectServiceProvider = CreateIndirectServiceProvider();
            _accredidation = CreateAccredidation();
            _customer = CreateCustomer();
            LoadReportData(reportData);
            _reportRoot = reportRoot;
            _devices = new ObservableCollection<Device>();
            // XmlNode.Clone makes a deep copy, so later edits to the caller's node do not reach
            // devices made from this template. Other kinds of input are stored as given.
            _serviceData = serviceData is XmlNode ? ((XmlNode)serviceData).Clone() : serviceData;
        }

        /// <summary>
        /// Needs no instance state; the dictionary's type selects Device's dictionary constructor.
        /// </summary>
        public static Device NewDevice(ObservableDictionary<string, string> serviceData)
        {
            return CreateDevice(serviceData);
        }

        public Device NewDevice()
        {
            return CreateDevice(_serviceData);
        }

        /// <summary>
        /// Builds the device from this document's template, then loads the business object's values
        /// onto it.
        /// </summary>
        public Device NewDevice(IDevice device)
        {
            var d = NewDevice();
            d.LoadFromDeviceBO(device);
            return d;
        }

        /// <summary>
        /// Turns the report data into the flat map. For an XmlNode, each child node's name becomes
        /// a key and its inner text the value. A JObject is deserialized as a string-to-string
        /// dictionary, so nested objects or arrays make it throw. Null or any other input yields an
        /// empty map.
        /// </summary>
        private void LoadReportData(object reportDataNode)
        {
            if (reportDataNode is XmlNode reportNode)
            {
                if (_reportData == null)
                {
                    _reportData = new ObservableDictionary<string, string>();
                }

                if (reportDataNode != null)
                {
                    foreach (XmlNode reportDataChildNode in reportNode.ChildNodes)
                    {
                        _reportData.Add(reportDataChildNode.Name, reportDataChildNode.InnerText);
                    }
                }
            }
            else if (reportDataNode is JObject jDataNode)
            {
                _reportData = new ObservableDictionary<string, string>(JsonConvert.DeserializeObject<Dictionary<string, string>>(jDataNode.ToString()));
            }
            else
            {
                _reportData = new ObservableDictionary<string, string>();
            }
        }
        #endregion

        #region [Properties]
        /// <summary>
        /// Excluded from both XML and JSON output.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool TransformApplied
        {
            get;
            set;
        }

        [XmlIgnore]
        [JsonIgnore]
        public CertificatePrintoutInfo? PrintoutDefinitionInfo { get; set; }

        /// <summary>
        /// Each setter passes its own property name to SetProperty, so keep that string in step if
        /// a property is renamed.
        /// </summary>
        [XmlElement(ElementName = "Header")]
        public Header Header
        {
            get { return _header; }
            set { SetProperty("Header", ref _header, value); }
        }

        [XmlElement(ElementName = "ServiceProvider")]
        public ServiceProvider ServiceProvider
        {
            get { return _serviceProvider; }
            set { SetProperty("ServiceProvider", ref _serviceProvider, value); }
        }

        /// <summary>
        /// Serialized as ServicesProvidedBy in both XML and JSON, not under the property name.
        /// </summary>
        [XmlElement(ElementName = "ServicesProvidedBy")]
        [JsonProperty("ServicesProvidedBy")]
        public IndirectServiceProvider IndirectServiceProvider
        {
            get { return _indirectServiceProvider; }
            set { SetProperty("IndirectServiceProvider", ref _indirectServiceProvider, value); }
        }

        [XmlElement(ElementName = "Accredidation")]
        public Accredidation Accredidation
        {
            get { return _accredidation; }
            set { SetProperty("Accredidation", ref _accredidation, value); }
        }
        [XmlElement(ElementName = "Customer")]
        public Customer Customer
        {
            get { return _customer; }
            set { SetProperty("Customer", ref _customer, value); }
        }

        /// <summary>
        /// XmlElement on a collection writes each device as a repeated Device element directly
        /// under Certificate, with no wrapping element. JSON uses the singular name Device for the
        /// array.
        /// </summary>
        [XmlElement(ElementName = "Device")]
        [JsonProperty("Device")]
        public ObservableCollection<Device> Devices
        {
            get { return _devices; }
            set { SetProperty("Devices", ref _devices, value); }
        }

        [XmlElement(ElementName = "ReportData")]
        public ObservableDictionary<string, string> ReportData
        {
            get { return _reportData; }
            set { SetProperty("ReportData", ref _reportData, value); }
        }

        /// <summary>
        /// Gives XmlSerializer the report root as raw XML. It returns null, so nothing is written,
        /// when the root is not an XmlNode. The setter throws, so reading XML that contains
        /// ReportXml back through XmlSerializer fails.
        /// </summary>
        [XmlElement(ElementName = "ReportXml")]
        [JsonIgnore]
        public System.Xml.XmlNode ReportXml
        {
            get { return _reportRoot as System.Xml.XmlNode; }
            set { throw new NotSupportedException("Setter for ReportXml not supported. It is only for xml serialization"); }
        }

        /// <summary>
        /// JSON counterpart of ReportXml, holding the root as any object; it is left out of XML.
        /// </summary>
        [XmlIgnore]
        [JsonProperty("ReportRoot")]
        public object ReportRoot
        {
            get { return _reportRoot; }
            set { SetProperty("ReportRoot", ref _reportRoot, value); }
        }

        #endregion

        #region [Methods]

        /// <summary>
        /// Returns the file version found at the DocGenerator launch path. It returns null when
        /// that path is not found or no file exists there; File.Exists returns false for a null
        /// path.
        /// </summary>
        private static string GetServiceToolVersion(ServiceTools serviceTool)
        {
            string programPath =
                DSMUtilities.ServiceTool.ServiceToolPaths.Instance.GetSTPByName(ServiceTools.DocGenerator)?.LaunchPath;
            if (File.Exists(programPath))
            {
                return FileVersionInfo.GetVersionInfo(programPath).FileVersion;
            }

            return null;
        }

        /// <summary>
        /// Case-insensitive ordinal match against one fixed tool name, and a null name gives false.
        /// It gates the accredited address and the tag and timestamp entries.
        /// </summary>
        private static bool IsMcpTool(string serviceTool) =>
            serviceTool?.Equals("MiraCal Plus", StringComparison.OrdinalIgnoreCase) ?? false;

        /// <summary>
        /// Fills the header, provider address, accreditation, indirect provider and report data for
        /// the current user. Devices should already be loaded, because the tag lookup near the end
        /// uses the first device's serial number. Rights data comes from CurrentArmService, and
        /// ReportDateFormat fetches it again on its own.
        /// </summary>
        public void LoadDataForReportHeader(string formVersion, string serviceDocumentType, string serviceTool, string certificateId = null, string serviceProviderId = null, string documentLanguage = null, ILogger logger = null)
        {
            // The header date is always yyyy-MM-dd in local time; the configured pattern is stored
            // separately in ReportData.
            var dateGenerated = DateTime.Now;
            var techId = Utilities.ConfigurationData.UserName;
            var firstName = Utilities.GetUserAttributeFromDrm(techId, "FirstName");
            var lastName = Utilities.GetUserAttributeFromDrm(techId, "LastName");
            bool isDirectUser = Utilities.IsDirectUser();

            string drm = CurrentArmService.GetRightsManagementData(techId, DSMApplication.Service.V1.Models.ServiceTools.DSM);
            var drmDoc = new XmlDocument();
            drmDoc.LoadXml(drm);
            string dateFormat = ReportDateFormat;

            // A blank language keeps whatever DocumentLanguage the header already holds.
            if (!string.IsNullOrWhiteSpace(documentLanguage))
                Header.DocumentLanguage = documentLanguage;

            Header.DateGenerated = dateGenerated.ToString("yyyy-MM-dd");
            Header.TechnicianID = techId;
            // String concatenation treats null as empty, so missing names give a single space
            // instead of an exception.
            Header.TechnicianName = firstName + " " + lastName;
            // Version of the assembly that contains this class, which may differ from the running
            // program's entry assembly.
            Header.DSMVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Header.DocGenVersion = GetServiceToolVersion(ServiceTools.DocGenerator);
            Header.FormVersion = formVersion;
            Header.ServiceDocumentType = serviceDocumentType;
            Header.ServiceTool = serviceTool;
            Header.CertificateID = certificateId;

            // Passes the current ServiceProvider in, so a null serviceProviderId keeps its
            // existing ID, and reuses drmDoc instead of fetching again.
            ServiceProvider = GetServiceProvider(this, serviceTool, forceFSMSettings: false, serviceProviderId: serviceProviderId, serviceProvider: ServiceProvider, drm: drmDoc);

            //ISO Compliance
            Accredidation.ISO9001 = drmDoc.SelectSingleNode(Iso9001Enabled).InnerText;
            // Like the line above, these reads use SelectSingleNode's result directly, so the
            // accreditation nodes must exist or NullReferenceException is thrown.
            Accredidation.ISO9001Year = drmDoc.SelectSingleNode(Iso9001Year).InnerText;
            Accredidation.ISO17025 = drmDoc.SelectSingleNode(Iso17025Enabled).InnerText;

            // Direct users skip this block, so IndirectServiceProvider keeps its earlier values,
            // which are empty for a new document.
            if (!isDirectUser)
            {
                //Address
                IndirectServiceProvider.Company = drmDoc.SelectSingleNode(IndirectAddressHeaderXpath).InnerText;
                IndirectServiceProvider.Address1 = drmDoc.SelectSingleNode(IndirectAddressPart1Xpath).InnerText;
                IndirectServiceProvider.City = drmDoc.SelectSingleNode(IndirectAddressPart2Xpath).InnerText;
                IndirectServiceProvider.State = drmDoc.SelectSingleNode(IndirectAddressPart3Xpath).InnerText;
                IndirectServiceProvider.PostalCode = drmDoc.SelectSingleNode(IndirectAddressPart4Xpath).InnerText;
            }
            
            //DateFormat
            if (!ReportData.ContainsKey("ReportDateFormat"))
            {
               // Overwrites any ReportDateFormat that came in with the input report data, so the
               // rights setting takes precedence.
               ReportData.Add("ReportDateFormat", dateFormat);
            }
            else
            {
                ReportData["ReportDateFormat"] = dateFormat;
            }

            // Only for the tool IsMcpTool matches: the generation time is stored in the round-trip
            // o format, which includes the UTC offset, and then tags are added.
            if (IsMcpTool(serviceTool))
            {
                ReportData[ReportGeneratedDateKey] = DateTimeOffset.Now.ToString("o");
                LoadTagsDataForReportData(logger);
            }
        }

        /// <summary>
        /// Writes Tags only when at least one tag exists, so an empty result leaves any Tags value
        /// from the input untouched. Example: tags A and B become A|;|B.
        /// </summary>
        private void LoadTagsDataForReportData(ILogger logger)
        {
            var assignmentTags = GetAssignmentTagsData(logger);
            if (assignmentTags.Any())
            {
                ReportData[ReportDataTagsKey] = string.Join(Separator, assignmentTags);
            }
        }

        /// <summary>
        /// Uses the first device's serial number; with no device or a null serial it returns no
        /// tags. Any exception while resolving the service or getting the assignment or tags is
        /// logged as a warning, when a logger was given, and also yields no tags. Tag trouble
        /// therefore does not stop the header load.
        /// </summary>
        private IEnumerable<string> GetAssignmentTagsData(ILogger logger)
        {
            var serialNumber = Devices.FirstOrDefault()?.SerialNumber;
            if (serialNumber == null)
            {
                return Enumerable.Empty<string>();
            }

            try
            {
                var assignmentsService = ServiceLocator.Current.GetInstance<IAssignmentsService>();
                // Only a service that also implements ICertificateAssignmentsService can look up
                // the assignment by certificate ID; otherwise null is passed as the assignment.
                var assignment = (assignmentsService as ICertificateAssignmentsService)?.TryGetAssignmentFromCertificate(Header.CertificateID);
                return assignmentsService.GetOrderedServicesTags(assignment, new DeviceRequest { SerialNumber = serialNumber });
            }
            catch (Exception e)
            {
                logger?.Warn($"Assignment's tags extraction has failed for the device {serialNumber} in {Header.CertificateID}", e);
            }

            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Flattens an XML test tree into testData with dotted keys built from element names, and
        /// sibling elements that repeat get a 1-based index on their name. A node with one text
        /// child is a leaf whose trimmed text is stored. For a JObject the whole dictionary is
        /// replaced, which is why testData is passed by ref, and prefix and the index map are
        /// ignored. Null or other nodes add nothing.
        /// </summary>
        public static void GetDeviceServiceData(string prefix, object node, ref ObservableDictionary<string, string> testData, Dictionary<string, int> nodeNameIndexMap)
        {
            if (node is XmlNode currNode)
            {
                if (string.IsNullOrEmpty(prefix))
                {
                    prefix += currNode.Name;
                }
                else
                {
                    prefix += "." + currNode.Name;
                }

                // The map passed in holds only names that repeat among the parent's children. Only
                // such elements, plus a lone Test, therefore get an index.
                if (nodeNameIndexMap != null)
                {
                    if (nodeNameIndexMap.ContainsKey(currNode.Name))
                        prefix += nodeNameIndexMap[currNode.Name];
                }

                // An element with exactly one child either ends the path or passes straight down;
                // elements with no children add nothing.
                if (currNode.ChildNodes.Count == 1)
                {
                    if (currNode.ChildNodes[0].NodeType == XmlNodeType.Text)
                    {
                        testData.Add(prefix, currNode.InnerText.Trim());
                        return;
                    }
                    // A lone Test child still gets index 1, so keys match the repeated case.
                    // Example: Tests holding one Test with child A of 1 gives Tests.Test1.A = 1.
                    if (currNode.ChildNodes[0].Name == "Test")
                    {
                        nodeNameIndexMap = new Dictionary<string, int>();
                        nodeNameIndexMap[currNode.ChildNodes[0].Name] = 1;
                    }
                    GetDeviceServiceData(prefix, currNode.ChildNodes[0], ref testData, nodeNameIndexMap);
                    return;
                }

                if (currNode.ChildNodes.Count > 1)
                {
                    // A new map per level restarts numbering for each parent. Example: Tests with
                    // two Test children, each holding A, gives Tests.Test1.A and Tests.Test2.A.
                    nodeNameIndexMap = new Dictionary<string, int>();
                    // Only element children are visited here, so text mixed in with several
                    // elements is skipped.
                    foreach (var childNode in currNode.ChildNodes.OfType<XmlElement>())
                    {
                        // SelectNodes with the bare name counts this node's children of that name,
                        // which decides whether the child gets an index.
                        if (currNode.SelectNodes(childNode.Name)?.Count == 1)
                        {
                            GetDeviceServiceData(prefix, childNode, ref testData, nodeNameIndexMap);
                        }
                        else if (currNode.SelectNodes(childNode.Name)?.Count > 1)
                        {
                            if (nodeNameIndexMap.ContainsKey(childNode.Name))
                            {
                                // The pre-increment raises the counter once before recursing, so
                                // the first repeated child is 1 and the second 2.
                                nodeNameIndexMap[childNode.Name] = ++nodeNameIndexMap[childNode.Name];
                            }
                            else
                            {
                                nodeNameIndexMap[childNode.Name] = 1;
                            }
                            GetDeviceServiceData(prefix, childNode, ref testData, nodeNameIndexMap);
                        }
                    }
                }
            }
            else if (node is JObject jSDNode)
            {
                testData = new ObservableDictionary<string, string>(JsonConvert.DeserializeObject<Dictionary<string, string>>(jSDNode.ToString()));
            }
        }
        #endregion
    }
}
