/*
 * Wraps a version number for the IVersion contract.
 */
using System;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind IVersion; Validate accepts every instance.
    /// </summary>
    internal class Version : EntityBase<IVersion>, IVersion
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IVersion Members

        /// <summary>
        /// The type is written out in full because this class is itself named Version, which would
        /// otherwise hide System.Version here.
        /// </summary>
        public System.Version Name { get; set; }

        #endregion IVersion Members
    }
}
