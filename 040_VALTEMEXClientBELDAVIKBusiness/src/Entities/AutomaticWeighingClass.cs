using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Lookup entity for automatic weighing classes, known by Name. Validate accepts every instance.
    /// </summary>
    internal class AutomaticWeighingClass : EntityBase<IAutomaticWeighingClass>, IAutomaticWeighingClass
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IAutomaticWeighingClass Members

        /// <inheritdoc/>
        public string Name { get; set; }

        #endregion IAutomaticWeighingClass Members

        /// <summary>
        /// Null whenever Name is null.
        /// </summary>
        public string Key
        {
            get { return this.Name; }
        }
    }
}
