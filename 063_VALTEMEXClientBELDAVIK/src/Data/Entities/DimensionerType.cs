/*
 * Stores a dimensioner type as a type string and a description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class DimensionerType : DataEntityBase<IDimensionerType>, IDimensionerType
    {
        #region Implementation of IDimensionerType

        public virtual string Type
        {
            get;
            set;
        }
        public virtual string Description
        {
            get;
            set;
        }

        #endregion
    }
}
