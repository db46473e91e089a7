/*
 * Stores a dimensioner type's description for one language, with equality defined by the pair of
 * DimensionerType and Language ids rather than by the entity's own identity.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class DimensionerTypeLocalization : DataEntityBase<IDimensionerTypeLocalization>, IDimensionerTypeLocalization
    {
        #region Implementation of IDimensionerTypeLocalization

        public virtual DimensionerType DimensionerType
        {
            get;
            set;
        }
        public virtual Language Language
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
        #region Overrides
        /// <summary>
        /// Returns false for null or for any object that is not a DimensionerTypeLocalization or
        /// subclass; otherwise two records are equal when both ids match, whatever their
        /// Description.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var cast = obj as DimensionerTypeLocalization;

            if (cast == null)
            {
                return false;
            }

            // Both objects must have DimensionerType and Language set, because their Id members
            // are read with no null check.
            return this.DimensionerType.Id == cast.DimensionerType.Id && this.Language.Id == cast.Language.Id;
        }

        /// <summary>
        /// Hashes the same two ids that Equals compares, so equal records hash alike; with a type
        /// hash h it computes ((h*397)^typeId)*397^languageId, and in the default unchecked context
        /// the multiplications wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            // Mixing in the declared class type keeps the hash apart from other classes that use the same
            // ids.
            var hash = typeof(DimensionerTypeLocalization).GetHashCode();
            hash = (hash * 397)^ DimensionerType.Id.GetHashCode();
            return (hash * 397) ^ Language.Id.GetHashCode();
        }
        #endregion

    }
}
