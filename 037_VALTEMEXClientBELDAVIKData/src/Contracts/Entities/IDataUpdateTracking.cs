/*
 * Tracks an int sequence number for each data type, scoped by territory, service provider id and
 * service tool, with disabled and bulk-loaded flags.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDataUpdateTracking : IEntity, IEntity<IDataUpdateTracking>
    {
        string DataType { get; set; }
        int SequenceNumber { get; set; }
        ITerritory Territory { get; set; }
        bool Disabled { get; set; }
        string ServiceProviderId { get; set; }
        IServiceTool ServiceTool { get; set; }
        bool BulkLoaded { get; set; }
    }
}
