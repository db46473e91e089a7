/*
 * Pairs a service territory with its service provider, both held as plain text.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind ITerritory; Validate accepts every instance.
    /// </summary>
    internal class Territory : EntityBase<ITerritory>, ITerritory
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Null or empty ServiceTerritory and ServiceProvider still pass validation.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region ITerritory Members

        public string ServiceTerritory { get; set; }
        public string ServiceProvider { get; set; }

        #endregion ITerritory Members
    }
}
