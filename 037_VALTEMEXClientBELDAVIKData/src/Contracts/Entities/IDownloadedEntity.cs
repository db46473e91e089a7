/*
 * Base for downloaded entities that adds a sequence number and a deleted flag.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDownloadedEntity : IEntity
    {
        int SequenceNumber { get; set; }
        bool Deleted { get; set; }
    }
}
