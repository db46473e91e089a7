/*
 * Names one length unit, used by the dimensioning configurations.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class LengthUnitOfMeasure : DataEntityBase<ILengthUnitOfMeasure>, ILengthUnitOfMeasure
    {
        public virtual string Name
        {
            get;
            set;
        }
    }
}
