/*
 * Picks one of two endpoint settings. Because FileServiceEndpoint is 0, an unset value selects it.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract(Name = "ConfigurationSettingType")]
    public enum ConfigurationSettingType
    {
        [EnumMember]
        FileServiceEndpoint = 0,
        [EnumMember]
        FileDistributionServiceEndpoint = 1
    }
}
