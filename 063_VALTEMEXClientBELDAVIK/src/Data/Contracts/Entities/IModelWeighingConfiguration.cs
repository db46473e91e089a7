/*
 * Holds a model's weighing setup; IEccentricity, ILinearity and IRepeatability refer back to it
 * through their Configuration property.
 */
using VALTEMEX.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IModelWeighingConfiguration : IEntity, IEntity<IModelWeighingConfiguration>
    {
        string Name { get; set; }
        IModel Model { get; set; }
        IRangeType RangeType { get; set; }
        IClass Class { get; set; }
        IUnitOfMeasure UnitOfMeasure { get; set; }
        /// <summary>
        /// As in the device configuration, Capacity1 and D1 are non-nullable and slots 2 to 4
        /// nullable, so only the first range must carry values.
        /// </summary>
        decimal Capacity1 { get; set; }
        decimal? Capacity2 { get; set; }
        decimal? Capacity3 { get; set; }
        decimal? Capacity4 { get; set; }
        decimal D1 { get; set; }
        decimal? D2 { get; set; }
        decimal? D3 { get; set; }
        decimal? D4 { get; set; }
        decimal? E1 { get; set; }
        decimal? E2 { get; set; }
        decimal? E3 { get; set; }
        decimal? E4 { get; set; }
        IInstrumentType InstrumentType { get; set; }
        int Ranges { get; set; }
        int? WeighingPanTechnology { get; set; }
        bool DataHasChanged { get; set; }
        bool CustomConfiguration { get; set; }
    }
}
