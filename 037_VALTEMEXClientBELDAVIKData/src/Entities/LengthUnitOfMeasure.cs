/*
 * Persisted lookup entity for length units of measure; it adds only a name to the shared data
 * entity base.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    using System;

    public class LengthUnitOfMeasure : DataEntityBase<ILengthUnitOfMeasure>, ILengthUnitOfMeasure
    {
        #region Properties

        public virtual String Name { get; set; }

        #endregion
    }
}
