/*
 * Describes one device's weighing setup, with up to four numbered slots for capacity and for the D
 * and E values. The constructor copies each of its twenty-two arguments into the matching
 * property.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class DeviceWeighingConfigurationContract
    {
        public long? ServerId { get; set; }
        public long DeviceServerId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Capacity1 and D1 are non-nullable, while slots 2 to 4 and all four E values are
        /// nullable. A single-slot setup therefore passes null for the rest, and an unset Capacity1
        /// or D1 reads as 0.
        /// </summary>
        public decimal Capacity1 { get; set; }
        public decimal? Capacity2 { get; set; }
        public decimal? Capacity3 { get; set; }
        public decimal? Capacity4 { get; set; }
        public decimal D1 { get; set; }
        public decimal? D2 { get; set; }
        public decimal? D3 { get; set; }
        public decimal? D4 { get; set; }
        public decimal? E1 { get; set; }
        public decimal? E2 { get; set; }
        public decimal? E3 { get; set; }
        public decimal? E4 { get; set; }
        public string RangeType { get; set; }
        public string Class { get; set; }
        public string UnitOfMeasure { get; set; }
        public string InstrumentType { get; set; }
        /// <summary>
        /// Ranges is stored on its own, and nothing here checks it against how many Capacity values
        /// are non-null; for example, Ranges 2 with only Capacity1 set is accepted.
        /// </summary>
        public int Ranges { get; set; }
        public bool CustomConfiguration { get; set; }
        public string CellId { get; set; }

        public DeviceWeighingConfigurationContract(long? serverId, long deviceServerId, string name, decimal capacity1, decimal? capacity2, decimal? capacity3, decimal? capacity4, decimal d1, decimal? d2, decimal? d3, decimal? d4, decimal? e1, decimal? e2, decimal? e3, decimal? e4, string rangeType, string @class, string unitOfMeasure, string instrumentType, int ranges, bool customConfiguration, string cellId)
        {
            ServerId = serverId;
            DeviceServerId = deviceServerId;
            Name = name;
            Capacity1 = capacity1;
            Capacity2 = capacity2;
            Capacity3 = capacity3;
            Capacity4 = capacity4;
            D1 = d1;
            D2 = d2;
            D3 = d3;
            D4 = d4;
            E1 = e1;
            E2 = e2;
            E3 = e3;
            E4 = e4;
            RangeType = rangeType;
            // The parameter is written @class because class is a C# keyword.
            Class = @class;
            UnitOfMeasure = unitOfMeasure;
            InstrumentType = instrumentType;
            Ranges = ranges;
            CustomConfiguration = customConfiguration;
            CellId = cellId;
        }
    }
}
