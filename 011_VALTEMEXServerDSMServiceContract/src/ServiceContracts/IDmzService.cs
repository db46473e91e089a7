/*
 * WCF contract of string-based file queries: both list calls take a password, a service tool and a
 * subdirectory, the second also takes a file name, and the third returns a service tool string for
 * a given file.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IDmzService : IServiceContractBase
    {
        [OperationContract]
        IList<string> GetDirectoryContents(string password, string serviceTool, string subDirectory);

        [OperationContract]
        IList<string> GetFileList(string password, string serviceTool, string subDirectory, string fileName);

        [OperationContract]
        string GetFileServiceTool(string file);
    }
}
