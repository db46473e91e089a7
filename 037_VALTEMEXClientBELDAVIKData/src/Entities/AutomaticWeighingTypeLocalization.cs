/*
 * Holds one translated description of an automatic weighing type for one language.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    using System;

    public class AutomaticWeighingTypeLocalization : DataEntityBase<IAutomaticWeighingTypeLocalization>, IAutomaticWeighingTypeLocalization
    {
        #region Properties

        public virtual ILanguage Language { get; set; }

        public virtual String Description { get; set; }

        /// <summary>
        /// Points back to the type whose text this row translates.
        /// </summary>
        public virtual IAutomaticWeighingType AutomaticWeighingType { get; set; }

        #endregion
    }
}
