/*
 * Adds an integer sequence number and a deleted flag to plain IEntity.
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
