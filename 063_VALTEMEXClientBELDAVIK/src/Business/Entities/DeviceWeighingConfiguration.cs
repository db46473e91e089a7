/*
 * Weighing configuration for a single device. It holds references to the device, unit of measure,
 * range type, class and instrument type, plus a cell id, four capacity slots, four D values and
 * four E values. Every field except ServerId is stored through DataChangeCheck, so a differing
 * assignment raises DataHasChanged until ResetDataHasChanged clears it. Validate accepts every
 * instance, so nothing here checks that values are positive or that the number of filled slots
 * matches Ranges.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class DeviceWeighingConfiguration : DataChangedEntityBase<IDeviceWeighingConfiguration>, IDeviceWeighingConfiguration
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        private IDevice _device;
        public IDevice Device
        {
            get { return _device; }
            set { DataChangeCheck(ref _device, value); }
        }

        private IUnitOfMeasure _unitOfMeasure;
        public IUnitOfMeasure UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set { DataChangeCheck(ref _unitOfMeasure, value); }
        }

        /// <summary>
        /// Nullable auto-property, and the one field here whose assignment never raises
        /// DataHasChanged.
        /// </summary>
        public long? ServerId { get; set; }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { DataChangeCheck(ref _name, value); }
        }

        private IRangeType _rangeType;
        public IRangeType RangeType
        {
            get { return _rangeType; }
            set { DataChangeCheck(ref _rangeType, value); }
        }

        /// <summary>
        /// Tracked by reference like Device and UnitOfMeasure, so edits inside the referenced
        /// IClass do not mark this configuration as changed.
        /// </summary>
        private IClass _class; 
        public IClass Class
        {
            get { return _class; }
            set { DataChangeCheck(ref _class, value); }
        }

        private string _cellId;
        public string CellId
        {
            get { return _cellId; }
            set { DataChangeCheck(ref _cellId, value); }
        }

        /// <summary>
        /// Capacity1 is non-nullable and starts at 0, while Capacity2 to Capacity4 are nullable.
        /// Only the first slot always holds a number; an unset later slot reads as null rather than
        /// 0.
        /// </summary>
        private decimal _capacity1;
        public decimal Capacity1
        {
            get { return _capacity1; }
            set { DataChangeCheck(ref _capacity1, value); }
        }

        private decimal? _capacity2;
        public decimal? Capacity2
        {
            get { return _capacity2; }
            set { DataChangeCheck(ref _capacity2, value); }
        }

        private decimal? _capacity3;
        public decimal? Capacity3
        {
            get { return _capacity3; }
            set { DataChangeCheck(ref _capacity3, value); }
        }

        private decimal? _capacity4;
        public decimal? Capacity4
        {
            get { return _capacity4; }
            set { DataChangeCheck(ref _capacity4, value); }
        }

        /// <summary>
        /// D1 follows the same pattern as Capacity1: non-nullable with a default of 0, while D2 to
        /// D4 may be null.
        /// </summary>
        private decimal _d1;
        public decimal D1
        {
            get { return _d1; }
            set { DataChangeCheck(ref _d1, value); }
        }

        private decimal? _d2;
        public decimal? D2
        {
            get { return _d2; }
            set { DataChangeCheck(ref _d2, value); }
        }

        private decimal? _d3;
        public decimal? D3
        {
            get { return _d3; }
            set { DataChangeCheck(ref _d3, value); }
        }

        private decimal? _d4;
        public decimal? D4
        {
            get { return _d4; }
            set { DataChangeCheck(ref _d4, value); }
        }

        /// <summary>
        /// All four E values are nullable, including E1, unlike Capacity1 and D1.
        /// </summary>
        private decimal? _e1;
        public decimal? E1
        {
            get { return _e1; }
            set { DataChangeCheck(ref _e1, value); }
        }

        private decimal? _e2;
        public decimal? E2
        {
            get { return _e2; }
            set { DataChangeCheck(ref _e2, value); }
        }

        private decimal? _e3;
        public decimal? E3
        {
            get { return _e3; }
            set { DataChangeCheck(ref _e3, value); }
        }

        private decimal? _e4;
        public decimal? E4
        {
            get { return _e4; }
            set { DataChangeCheck(ref _e4, value); }
        }

        private IInstrumentType _instrumentType;

        /// <summary>
        /// Virtual, as is Ranges, so a derived class may override it. An override that does not
        /// call DataChangeCheck would stop this value from raising DataHasChanged.
        /// </summary>
        public virtual IInstrumentType InstrumentType
        {
            get { return _instrumentType; }
            set { DataChangeCheck(ref _instrumentType, value); }
        }

        private int _ranges;

        /// <summary>
        /// Integer count with a default of 0; assigning it does not clear or fill any Capacity, D
        /// or E slot.
        /// </summary>
        public virtual int Ranges
        {
            get { return _ranges; }
            set { DataChangeCheck(ref _ranges, value); }
        }
    }
}
