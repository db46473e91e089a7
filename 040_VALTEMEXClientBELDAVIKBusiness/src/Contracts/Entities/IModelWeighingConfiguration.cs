namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    /// <summary>
    /// Weighing configuration interface.
    /// </summary>
    public interface IModelWeighingConfiguration : IEntity<IModelWeighingConfiguration>
    {
        /// <summary>
        /// Name of this configuration.
        /// </summary>
        string Name
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets instrument.
        /// </summary>
        IModel Model
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets range type entity.
        /// </summary>
        IRangeType RangeType
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets type class entity.
        /// </summary>
        IClass Class
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets unit of measure.
        /// </summary>
        IUnitOfMeasure UnitOfMeasure
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets cap 1.
        /// </summary>
        decimal Capacity1
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets cap 2.
        /// </summary>
        decimal? Capacity2
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets cap 3.
        /// </summary>
        decimal? Capacity3
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets cap 4.
        /// </summary>
        decimal? Capacity4
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets d 1.
        /// </summary>
        decimal D1
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets d 2.
        /// </summary>
        decimal? D2
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets d 3.
        /// </summary>
        decimal? D3
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets d 4.
        /// </summary>
        decimal? D4
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets e 1.
        /// </summary>
        decimal? E1
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets e 2.
        /// </summary>
        decimal? E2
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets e 3.
        /// </summary>
        decimal? E3
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets e 4.
        /// </summary>
        decimal? E4
        {
            get; set;
        }

        /// <summary>
        /// Instrument type entity for this configuration.
        /// </summary>
        IInstrumentType InstrumentType
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets number of ranges.
        /// </summary>
        int Ranges
        {
            get; set;
        }

        /// <summary>
        /// Marks a configuration defined by the user.
        /// </summary>
        bool CustomConfiguration
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a integer identifing a weighing pan technology. (Former WEIGHINGPANTECHNOLOGYID)
        /// </summary>
        int? WeighingPanTechnology
        {
            get; set;
        }
    }
}
