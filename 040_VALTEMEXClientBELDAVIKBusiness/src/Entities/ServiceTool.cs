/*
 * Holds a service tool's Name, which doubles as its Key, plus a patch flag and patch message, with
 * no rules tying the three together.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind IServiceTool; Validate accepts every instance.
    /// </summary>
    internal class ServiceTool : EntityBase<IServiceTool>, IServiceTool
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // No property is checked, so a tool with a null Name or no PatchMessage still passes.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IServiceTool Members

        /// <summary>
        /// Key returns this value, so renaming a tool changes its key.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Nothing here keeps PatchMessage in step with this flag.
        /// </summary>
        public bool PatchReady { get; set; }
        public string PatchMessage { get; set; }

        /// <summary>
        /// Null whenever Name is null.
        /// </summary>
        public string Key
        {
            get { return this.Name; }
        }

        #endregion IServiceTool Members
    }
}
