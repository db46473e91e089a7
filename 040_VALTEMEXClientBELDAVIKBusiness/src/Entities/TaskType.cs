/*
 * A named task type whose key is its name.
 */
using System;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind ITaskType; Validate accepts every instance.
    /// </summary>
    internal class TaskType : EntityBase<ITaskType>, ITaskType
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Nothing is checked, so a null or empty Name passes.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region ITaskType Members

        public string Name { get; set; }

        /// <summary>
        /// Key returns Name, so task types with equal names share a key and a null Name gives a
        /// null key.
        /// </summary>
        public string Key
        {
            get { return this.Name; }
        }

        #endregion ITaskType Members
    }
}
