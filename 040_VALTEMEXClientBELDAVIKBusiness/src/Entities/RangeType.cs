/*
 * A named range type with a count of ranges, keyed by its name.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind IRangeType; Validate accepts every instance.
    /// </summary>
    internal class RangeType : EntityBase<IRangeType>, IRangeType
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Nothing is checked, so a zero or negative NumberOfRanges is accepted.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IRangeType Members

        public string Name { get; set; }
        public int NumberOfRanges { get; set; }

        /// <summary>
        /// Key is Name alone; NumberOfRanges plays no part, so two types with the same name and
        /// different counts share a key.
        /// </summary>
        public string Key
        {
            get { return this.Name; }
        }

        #endregion IRangeType Members
    }
}
