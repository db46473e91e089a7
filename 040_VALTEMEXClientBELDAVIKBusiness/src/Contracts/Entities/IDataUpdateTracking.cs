/*
 * Declares a tracking record for one data type: an int sequence number, a territory, a service
 * provider id and a service tool, plus Disabled and BulkLoaded flags.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the DataUpdateTracking entity.
    /// </summary>
    public interface IDataUpdateTracking : IEntity<IDataUpdateTracking>, IValidate
    {
        string DataType { get; set; }
        int SequenceNumber { get; set; }
        ITerritory Territory { get; set; }
        bool Disabled { get; set; }
        string ServiceProviderId { get; set; }
        bool BulkLoaded { get; set; }
        IServiceTool ServiceTool { get; set; }
    }
}
