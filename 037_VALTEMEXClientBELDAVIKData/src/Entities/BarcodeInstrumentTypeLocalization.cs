/*
 * Holds one translated description of a barcode instrument type for one language, with value
 * equality on that pair of keys.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System.Diagnostics.CodeAnalysis;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    using System;

    public class BarcodeInstrumentTypeLocalization : DataEntityBase<IBarcodeInstrumentTypeLocalization>, IBarcodeInstrumentTypeLocalization
    {
        public virtual BarcodeInstrumentType BarcodeInstrumentType { get; set;}

        public virtual Language Language { get; set; }

        public virtual String Description { get; set; }

        /// <summary>
        /// Two rows are equal when they point at the same instrument type Id and the same language
        /// Id, even if their descriptions differ; because of the "as" cast, an instance of a
        /// derived class can also compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var localization = obj as BarcodeInstrumentTypeLocalization;

            if (localization == null)
            {
                return false;
            }

            // Both related objects are dereferenced, so this comparison needs both sides to have
            // their instrument type and language set.
            return this.BarcodeInstrumentType.Id == localization.BarcodeInstrumentType.Id
                   && this.Language.Id == localization.Language.Id;
        }

        /// <summary>
        /// Must stay consistent with Equals: same fields, mixed with the declared class type.
        /// </summary>
        public override int GetHashCode()
        {
            // If h is the hash of the class type, a is the instrument Id hash and b is the
            // language Id hash, the result is ((h * 397) ^ a) * 397 ^ b. In the default unchecked
            // context, the multiplications wrap around instead of throwing.
            return (typeof(BarcodeInstrumentTypeLocalization).GetHashCode() * 397
                    ^ this.BarcodeInstrumentType.Id.GetHashCode()) * 397 ^ this.Language.Id.GetHashCode();
        }
    }
}
