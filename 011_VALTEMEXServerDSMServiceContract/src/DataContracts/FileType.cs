/*
 * Marks an item as a single file or an archive. An unset value means File.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public enum FileType
    {
        [EnumMember]
        File = 0,

        [EnumMember]
        Archive = 1
    }
}
