/*
 * Lookup holding the time part of a speed unit as a single string.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SpeedTimeUnitOfMeasure : DataEntityBase<ISpeedTimeUnitOfMeasure>, ISpeedTimeUnitOfMeasure
    {
        public virtual string UnitOfMeasure
        {
            get;
            set;
        }
    }
}
