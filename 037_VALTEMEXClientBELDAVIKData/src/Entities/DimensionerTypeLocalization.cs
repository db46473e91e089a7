using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    /// <summary>
    /// Holds one translated description of a dimensioner type for one language, with value equality
    /// on the pair of type Id and language Id.
    /// </summary>
    public class DimensionerTypeLocalization : DataEntityBase<IDimensionerTypeLocalization>, IDimensionerTypeLocalization
    {
        public virtual DimensionerType DimensionerType { get; set; }

        public virtual Language Language { get; set; }

        public virtual String Description { get; set; }

        /// <summary>
        /// Matches rows by dimensioner type Id and language Id only, so two rows that differ only
        /// in description compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var localization = obj as DimensionerTypeLocalization;

            if (localization == null)
            {
                return false;
            }

            // Both sides need DimensionerType and Language set, because each is dereferenced.
            return this.DimensionerType.Id == localization.DimensionerType.Id
                   && this.Language.Id == localization.Language.Id;
        }

        /// <summary>
        /// Uses the same fields as Equals, mixed with the declared class type.
        /// </summary>
        public override int GetHashCode()
        {
            // With type hash h, type Id hash a and language Id hash b, the result is ((h * 397) ^
            // a) * 397 ^ b.
            return (typeof(DimensionerTypeLocalization).GetHashCode() * 397
                    ^ this.DimensionerType.Id.GetHashCode()) * 397 ^ this.Language.Id.GetHashCode();
        }
    }
}
