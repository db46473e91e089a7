/*
 * Records a decimal coefficient and a decimal maximum for a service provider name and an equipment
 * class. The class reference is named WeightClass but is typed as IEquipmentClass.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class BestMeasurementCapability : DataEntityBase<IBestMeasurementCapability>, IBestMeasurementCapability
    {
        public virtual string ServiceProvider { get; set; }
        public virtual IEquipmentClass WeightClass { get; set; }
        public virtual decimal Coefficient { get; set; }
        public virtual decimal Maximum { get; set; }
    }

}
