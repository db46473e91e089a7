/*
 * Holds update-tracking settings for one data type as a plain entity: a sequence number, a
 * territory, a service tool, a service provider id, and disabled and bulk-loaded flags.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class DataUpdateTracking : EntityBase<IDataUpdateTracking>, IDataUpdateTracking
    {
        public string DataType { get; set; }
        public int SequenceNumber { get; set; }
        public ITerritory Territory { get; set; }
        public bool Disabled { get; set; }
        public string ServiceProviderId { get; set; }
        public bool BulkLoaded { get; set; }
        public IServiceTool ServiceTool {get;set;}

        /// <summary>
        /// Reports every instance as valid without checking any property.
        /// </summary>
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
