/*
 * Holds one description of a barcode instrument type in one language. Its identity is the pair of
 * referenced entity Ids, not its own Id, so equality and hashing both follow that pair.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class BarcodeInstrumentTypeLocalization: DataEntityBase<IBarcodeInstrumentTypeLocalization>, IBarcodeInstrumentTypeLocalization
    {
        public virtual BarcodeInstrumentType BarcodeInstrumentType { get; set; }

        public virtual Language Language { get; set; }

        public virtual string Description { get; set; }

        /// <summary>
        /// Two localizations are equal when their type Id and language Id both match, and the
        /// description is ignored. Both references must be non-null on both objects, or the
        /// comparison throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj == null)
            {
                return false;
            }

            // The as-cast also accepts subclass instances, so a derived object with matching Ids
            // compares equal.
            var entityToCompare = obj as BarcodeInstrumentTypeLocalization;

            if(entityToCompare == null)
            {
                return false;
            }

            return this.BarcodeInstrumentType.Id == entityToCompare.BarcodeInstrumentType.Id &&
                this.Language.Id == entityToCompare.Language.Id;
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplications wrap on overflow instead of throwing. Multiplying
            // by 397 before each xor makes the order of the two Ids count, so type 1 with language
            // 2 usually hashes differently from type 2 with language 1.
            unchecked
            {
                // Seeding with the declared class type keeps different entity types with equal Ids apart.
                var result = typeof(BarcodeInstrumentTypeLocalization).GetHashCode();
                result = (result * 397) ^ this.BarcodeInstrumentType.Id.GetHashCode();
                result = (result * 397) ^ this.Language.Id.GetHashCode();

                return result;
            }
        }
    }
}
