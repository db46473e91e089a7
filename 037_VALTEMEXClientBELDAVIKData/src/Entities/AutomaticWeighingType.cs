/*
 * Persisted lookup entry for automatic weighing types, carrying its own numeric identifier, a code
 * and a default description on top of the shared base.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    using System;

    public class AutomaticWeighingType : DataEntityBase<IAutomaticWeighingType>, IAutomaticWeighingType
    {
        #region Properties

        /// <summary>
        /// This identifier is declared here and is separate from any key that the data entity base
        /// supplies.
        /// </summary>
        public virtual long AutomaticWeighingTypeId { get; set; }

        public virtual String Code { get; set; }

        public virtual String Description { get; set; }

        #endregion
    }
}
