/*
 * Converts two spare-part source shapes into the EVNOVIK SparePart model and validates the result.
 * The ISparePart overload keeps the raw nullable quantity in QuantityDB, the SparePartContract
 * overload copies it into Quantity and QuantityInInventory, and both default AvailableQuantity to
 * 0 and IsSerialized to false when the source value is null.
 */
#region Using Directives

using BELDAVIK.EVNOVIK.Core.MVVM;
using DSMUtilities;
using DSMUtilities.Localization;
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;

#endregion

namespace BELDAVIK.EVNOVIK.Model
{
    public static class SparePartMapper
    {
        /// <summary>
        /// EntityId is read from EntityId.Id on the source. Example: a part with Quantity null gets
        /// QuantityDB null and AvailableQuantity 0.
        /// </summary>
        public static SparePart ToEVNOVIKSparePart(this ISparePart sparePart)
        {
            return new SparePart
            {
                Description = sparePart.Description,
                PartNumber = sparePart.PartNumber,
                UoM = sparePart.UnitOfMeasure,
                RecommendedCarry = sparePart.RecommendedCarry,
                QuantityDB = sparePart.Quantity,
                EntityId = sparePart.EntityId.Id,
                AvailableQuantity = sparePart.Quantity ?? 0,
                IsSerialized = sparePart.IsSerialized ?? false,
                IsNLag = sparePart.IsNLag
            };
        }

        /// <summary>
        /// QuantityTaken defaults to 0 when the contract has none, while Quantity and
        /// QuantityInInventory stay null in that case.
        /// </summary>
        public static SparePart ToEVNOVIKSparePart(this SparePartContract sparePart)
        {
            return new SparePart
            {
                Description = sparePart.Description,
                PartNumber = sparePart.PartNumber,
                UoM = sparePart.UoM,
                RecommendedCarry = sparePart.RecommendedCarry,
                EntityId = sparePart.SparePartID,
                QuantityTaken = sparePart.QuantityTaken ?? 0,
                AvailableQuantity = sparePart.Quantity ?? 0,
                IsSerialized = sparePart.IsSerialized ?? false,
                Quantity = sparePart.Quantity,
                QuantityInInventory = sparePart.Quantity,
                IsNLag = sparePart.IsNLag,
            };
        }
    }

    public class TrackingInfo
    {
        public TrackingInfo()
        {
        }

        public string Number { get; set; }
    }

    /// <summary>
    /// Both text fields must be non-empty and at most 40 characters, Quantity must be non-empty and
    /// above 0, and IsSerializedSparePartValid must be true; the field names shown in messages come
    /// from translation keys.
    /// </summary>
    public class SparePartValidator : AbstractValidator<SparePart>
    {
        public SparePartValidator()
        {
            this.RuleFor(x => x.PartNumber).NotEmpty().Length(0, 40).WithName(TranslationSupport.GetText("EVNOVIK_PARTS_SN"));
            this.RuleFor(x => x.Quantity).NotEmpty().GreaterThan(0).WithName(TranslationSupport.GetText("PRINT_LABELS_QUANTITY_LABEL"));
            this.RuleFor(x => x.Description).NotEmpty().Length(0, 40).WithName(TranslationSupport.GetText("EVNOVIK_PARTS_DESC"));
            this.RuleFor(x => x.IsSerializedSparePartValid).Must(y => y == true); 
        }
    }
}
