namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Instrument type interface.
    /// </summary>
    public interface IInstrumentType : IEntity<IInstrumentType>, IValidate
    {
        /// <summary>
        /// Gets or sets the instrument type code.
        /// </summary>
        string Code
        {
            // Instrument type code; the weighing configurations refer to this entity.
            get; set;
        }

        /// <summary>
        /// Gets or sets the instrument type description.
        /// </summary>
        string Description
        {
            // Readable text for the code.
            get; set;
        }
    }
}
