/*
 * Holds one translated description of an environmental factor for one language, with equality
 * keyed on the factor's code and the language Id.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System.Diagnostics.CodeAnalysis;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    using System;

    public class EnvironmentalFactorLocalization : DataEntityBase<IEnvironmentalFactorLocalization>,
                                                   IEnvironmentalFactorLocalization
    {
        public virtual EnvironmentalFactor EnvironmentalFactor { get; set; }

        public virtual Language Language { get; set; }

        public virtual string Description { get; set; }

        /// <summary>
        /// A null argument or an object of another type fails the "as" cast and returns false.
        /// Factor codes are compared with string.Equals, so the match is ordinal and
        /// case-sensitive: "dust" and "DUST" differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            var localization = obj as EnvironmentalFactorLocalization;

            if (localization == null)
            {
                return false;
            }

            return this.EnvironmentalFactor.Code.Equals(localization.EnvironmentalFactor.Code)
                   && this.Language.Id == localization.Language.Id;
        }

        /// <summary>
        /// This uses the same fields as Equals: with type hash h, code hash c and language Id hash
        /// b, the result is ((h * 397) ^ c) * 397 ^ b.
        /// </summary>
        public override int GetHashCode() =>
            (typeof(EnvironmentalFactorLocalization).GetHashCode() * 397 ^ this.EnvironmentalFactor.Code.GetHashCode()) * 397 ^ this.Language.Id.GetHashCode();
    }
}
