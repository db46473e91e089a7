using System;
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Defines operations for Psd File data
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IPsdFileService : IServiceContractBase
    {
        /// <summary>
        /// Gets latest Psd File Information
        /// </summary>
        /// <param name="deviceKey">Device Key</param>
        /// <param name="dataTypeId">Data Type of Psd File</param>
        /// <param name="contextId">Context of Psd File</param>
        /// <returns>latest PsdFile object.</returns>
        [OperationContract]
        Psd_File GetLatestPsdFile(String deviceKey, Byte dataTypeId, Byte contextId);

        /// <summary>
        /// Gets Psd File Data Type Ids
        /// </summary>
        /// <returns>Dictionary of DataTypeId and respective description.</returns>
        [OperationContract]
        Dictionary<byte, string> GetDataTypeIds();

        /// <summary>
        /// Gets Psd File Context Ids
        /// </summary>
        /// <returns>Dictionary of ContextId and respective description.</returns>
        [OperationContract]
        Dictionary<byte, string> GetContextIds();
    }
}
