using DocGenerator.Core.Service.UtilitiesService;

namespace DocGenerator.Core.Common
{
    /// <summary>
    /// The DSM user and folder information the DocGenerator reads through DSM's services.
    /// </summary>
    public interface IDsmUtilitiesWrapper
    {
        string GetUserServiceToolAttribute(string technicianNumber, string viewName, string attributeName, ServiceTools serviceTool = ServiceTools.DocGenerator);

        string GetDsmUserName();

        string GetUserAttributeFromDrm(string technicianNumber, string attributeName);

        string LocalUserAppDataPath { get; }

        string LocalUserAppDataConfigPath { get; }

        string LocalUserAppDataSetupPath { get; }

        string LocalDataRootPath { get; }
    }
}
