/*
 * Holds one data-update tracking record: a data type name, an integer sequence number, the
 * territory, service provider id and service tool it applies to, and a disabled flag. Validate
 * accepts every instance, so no field is required.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    public class DataUpdateTracking : EntityBase<IDataUpdateTracking>, IDataUpdateTracking
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }

        #region Properties
        public string DataType { get; set; }
        public int SequenceNumber { get; set; }
        public ITerritory Territory { get; set; }
        public bool Disabled { get; set; }
        public string ServiceProviderId { get; set; }
        public IServiceTool ServiceTool { get; set; }
        #endregion

    }
}
