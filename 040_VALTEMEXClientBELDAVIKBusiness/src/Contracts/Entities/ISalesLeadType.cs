namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Sales Lead Type interface.
    /// </summary>
    public interface ISalesLeadType : IEntity<ISalesLeadType>, IValidate
    {
        /// <summary>
        /// Gets or sets sales type code.
        /// </summary>
        string Code
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets sales type description.
        /// </summary>
        string Description
        {
            get; set;
        }

        /// <summary>
        /// Marks a lead type created locally.
        /// </summary>
        bool Custom
        {
            get; set;
        }
    }
}
