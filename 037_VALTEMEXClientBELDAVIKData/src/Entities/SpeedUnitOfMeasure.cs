/*
 * Lookup of a whole speed unit, stored only as its Name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SpeedUnitOfMeasure : DataEntityBase<ISpeedUnitOfMeasure>, ISpeedUnitOfMeasure
    {
        public virtual string Name
        {
            get;
            set;
        }
    }
}
