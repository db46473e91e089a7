/*
 * Holds one attachment's file name and raw bytes, linked to its sales lead.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ISalesLeadAttachment : IEntity, IEntity<ISalesLeadAttachment>
    {
        string FileName { get; set; }
        byte[] FileContent { get; set; }
        ISalesLead SalesLead { get; set; }
    }
}
