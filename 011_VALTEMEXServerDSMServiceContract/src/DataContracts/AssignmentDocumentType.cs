/*
 * Distinguishes two kinds of assignment document. No member has the value 0, so a default-valued
 * field names no kind.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public enum AssignmentDocumentType
    {
        [EnumMember]
        CsaPdf = 1,
        [EnumMember]
        Attachment = 2
    }
}
