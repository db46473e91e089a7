/*
 * A named unit of measure whose lookup key is its name.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind IUnitOfMeasure; Validate accepts every instance.
    /// </summary>
    internal class UnitOfMeasure : EntityBase<IUnitOfMeasure>, IUnitOfMeasure
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IUnitOfMeasure Members

        public string Name { get; set; }

        /// <summary>
        /// Key is derived from Name on every read, so changing Name changes Key, a null Name gives
        /// a null Key and two units with the same name share a key.
        /// </summary>
        public string Key
        {
            get { return this.Name; }
        }

        #endregion IUnitOfMeasure Members
    }
}
