/*
 * Declares the WCF operations a client uses for user-level work. They cover checking for DRM data,
 * marking DRM rights as downloaded and fetching DSM rights management, finding which entities have
 * changed and can be downloaded, and fetching technician tasks and saving completed ones. They
 * also read a configuration setting and update user attributes and software info. The change
 * queries take per-entity sequence data alongside territory and provider filters.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using Castle.Facilities.WcfIntegration;
    using DataContracts;

    [ServiceContract]
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    public interface IUserService : IServiceContractBase
    {
        [OperationContract]
        bool CheckForDrmData(string username);

        /// <summary>
        /// Sequence numbers arrive as string lists per entity kind, while model config,
        /// manufacturer and model each take a single int sequence number.
        /// </summary>
        [OperationContract]
        IList<AvailableDownload> GetAvailableDownloads(
            IList<string> customerSequenceNumberList, 
            IList<string> proposedCustomerChangeSequenceNumberList, 
            IList<string> deviceSequenceNumberList, 
            IList<string> serviceEventSequenceNumberList, 
            IList<string> deviceConfigSequenceNumberList, 
            int modelConfigSequenceNumber, 
            int manufacturerSequenceNumber, 
            int modelSequenceNumber, 
            IList<string> serviceTerritoryList,
            IList<string> serviceProviderList);

        /// <summary>
        /// WCF does not allow overloads to share an operation name, so this overload is exposed as
        /// GetChangedEntities; without Name the contract would fail to load because of the
        /// duplicate name. Callers pass requestedItems as a map from string keys to int arrays.
        /// </summary>
        [OperationContract(Name = "GetChangedEntities")]
        IList<AvailableDownload> GetAvailableDownloads(
            string userName, 
            IList<string> serviceProviderList, 
            IList<string> serviceTerritoryList, 
            IDictionary<string, int[]> requestedItems, 
            bool getSapEnabledEntities);

        /// <summary>
        /// Takes one EvnovikSequenceNumberData list per entity kind, including four separate device
        /// configuration kinds. It also takes the same shouldFilterDivisions, technicianNumber and
        /// addMissingEntities arguments as GetBatchEvnovikSpecificationData in
        /// ISpecificationService.
        /// </summary>
        [OperationContract]
        IList<AvailableDownload> GetSapEnabledRelatedChangedEntities(
            IList<EvnovikSequenceNumberData> customerSequenceData, 
            IList<EvnovikSequenceNumberData> proposedCustomerChangeSequenceData, 
            IList<EvnovikSequenceNumberData> deviceSequenceData,
            IList<EvnovikSequenceNumberData> deviceWeighingConfigurationSequenceData,
            IList<EvnovikSequenceNumberData> deviceDimensioningConfigurationSequenceData,
            IList<EvnovikSequenceNumberData> deviceBarcodeConfigurationSequenceData,
            IList<EvnovikSequenceNumberData> deviceAutomaticWeighingConfigurationSequenceData,
            IList<EvnovikSequenceNumberData> specificationSequenceData,
            IList<EvnovikSequenceNumberData> serviceEventSequenceData,
            bool shouldFilterDivisions,
            string technicianNumber,
            bool addMissingEntities);

        /// <summary>
        /// Task batches are requested by user name with a long lastServerId and a batch size rather
        /// than an int sequence number.
        /// </summary>
        [OperationContract]
        IList<TechnicianTask> GetBatchTechnicianTasks(string userName, long lastServerId, int batchSize);

        [OperationContract]
        string GetConfigurationSetting(ConfigurationSettingType setting);

        [OperationContract]
        void SetDrmRightsAsDownloaded(string username);

        [OperationContract]
        string GetDsmRightsManagement(string username);

        [OperationContract]
        void SaveCompletedTechnicianTask(TechnicianTask task);

        /// <summary>
        /// UpdateUserAttribute sends one NameValuePair while UpdateUserAttributeSet sends a list
        /// for the same technicianId and attributeType; both report the outcome as a bool.
        /// </summary>
        [OperationContract]
        bool UpdateUserAttribute(string technicianId, string attributeType, NameValuePair detail);

        [OperationContract]
        bool UpdateUserAttributeSet(string technicianId, string attributeType, IList<NameValuePair> details);

        [OperationContract]
        void UpdateUserSoftwareInfo(string technicianId, string serviceTool, string softwareVersion);
    }
}
