/*
 * Holds one translated description of a spare part for one language. Unlike the other localization
 * entities, its parent SparePart keeps a Localizations list, so the link can be followed both
 * ways. Nothing here keeps that list and this reference in step.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    /// <summary>
    /// SparePart Name Localization
    /// </summary>
    public class SparePartLocalization : DataEntityBase<ISparePartLocalization>, ISparePartLocalization
    {
        #region Properties Implementation
        public virtual ILanguage Language
        {
            get; set;
        }


        public virtual string Description
        {
            get; set;
        }


        /// <summary>
        /// Set separately from SparePart.Localizations; adding this entry to the list does not set
        /// this reference.
        /// </summary>
        public virtual ISparePart SparePart
        {
            get; set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SparePartLocalization() { }
        #endregion
    }
}
