/*
 * Names one speed unit, used for the conveyor speed of the dimensioning configurations.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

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
