/*
 * Contract for a named weighing configuration of a model: range type, accuracy class, unit and
 * instrument type, with up to four capacity values and matching D and E values. Only Capacity1 and
 * D1 are non-nullable; every other suffixed value may be null.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Ranges is a plain int held separately from RangeType. WeighingPanTechnology is a nullable
    /// int, so code reading it must handle null and convert the number itself.
    /// </summary>
    public interface IModelWeighingConfiguration : IEntity<IModelWeighingConfiguration>
    {
        // Name
        string Name { get; set; }

        // Model
        IModel Model { get; set; }

        // Range Type
        IRangeType RangeType { get; set; }

        // Class
        IClass Class { get; set; }

        // UnitOfMeasure
        IUnitOfMeasure UnitOfMeasure { get; set; }

        // Capacity1
        decimal Capacity1 { get; set; }

        // Capacity2
        Nullable<decimal> Capacity2 { get; set; }

        // Capacity3
        Nullable<decimal> Capacity3 { get; set; }

        // Capacity4
        Nullable<decimal> Capacity4 { get; set; }

        // D1
        decimal D1 { get; set; }

        // D2
        Nullable<decimal> D2 { get; set; }

        // D3
        Nullable<decimal> D3 { get; set; }

        // D4
        Nullable<decimal> D4 { get; set; }

        // E1
        Nullable<decimal> E1 { get; set; }

        // E2
        Nullable<decimal> E2 { get; set; }

        // E3
        Nullable<decimal> E3 { get; set; }

        // E4
        Nullable<decimal> E4 { get; set; }

        // InstrumentType
        IInstrumentType InstrumentType { get; set; }
        
        // Ranges
        int Ranges { get; set; }

        // CustomConfiguration
        bool CustomConfiguration { get; set; }

        // WeighingPanTechnology - id of enum WeighingPanTechnology
        Nullable<int> WeighingPanTechnology { get; set; }
    }
}
