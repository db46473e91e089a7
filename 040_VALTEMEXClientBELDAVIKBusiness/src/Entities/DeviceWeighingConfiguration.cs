/*
 * Holds a device's weighing configuration as a settable entity: links to a device, unit of
 * measure, range type, class and instrument type, plus a name, a cell id and four numbered slots
 * each of Capacity, D and E values. Every property except ServerId stores its value through
 * DataChangeCheck from DataChangedEntityBase, so all writes to the backing fields pass through
 * that one base-class step. Validate accepts every instance, so no field has to be set before it
 * runs.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class DeviceWeighingConfiguration : DataChangedEntityBase<IDeviceWeighingConfiguration>, IDeviceWeighingConfiguration
    {
        /// <summary>
        /// Always returns IsValid true with no messages, so a null Device or UnitOfMeasure and a
        /// zero Capacity1 all pass. A new rule here must set IsValid to false and add a
        /// ValidationMessage, as Device.Validate does.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            result.IsValid = true;
            return result;
        }

        private IDevice _device;
        public IDevice Device
        {
            get {
                return _device;
            }
            // The setter passes the field by reference to DataChangeCheck instead of assigning it,
            // as every tracked property here does. Writing _device directly would skip that
            // base-class step.
            set {
                this.DataChangeCheck(ref _device, value);
            }
        }

        private IUnitOfMeasure _unitOfMeasure;
        public IUnitOfMeasure UnitOfMeasure
        {
            get {
                return _unitOfMeasure;
            }
            set {
                this.DataChangeCheck(ref _unitOfMeasure, value);
            }
        }

        /// <summary>
        /// ServerId is a plain nullable auto-property that defaults to null, so setting it never
        /// goes through DataChangeCheck.
        /// </summary>
        public long? ServerId
        {
            get;
            set;
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                this.DataChangeCheck(ref _name, value);
            }
        }

        private IRangeType _rangeType;
        public IRangeType RangeType
        {
            get
            {
                return _rangeType;
            }
            set
            {
                this.DataChangeCheck(ref _rangeType, value);
            }
        }

        private IClass _class;
        public IClass Class
        {
            get
            {
                return _class;
            }
            set
            {
                this.DataChangeCheck(ref _class, value);
            }
        }

        private string _cellId;
        public string CellId
        {
            get
            {
                return _cellId;
            }
            set
            {
                this.DataChangeCheck(ref _cellId, value);
            }
        }

        /// <summary>
        /// Capacity1 is a non-nullable decimal that defaults to 0, while Capacity2 to Capacity4 are
        /// nullable and default to null. The first slot therefore always reads as a number, but
        /// code that reads the other slots must handle null.
        /// </summary>
        private decimal _capacity1;
        public decimal Capacity1
        {
            get
            {
                return _capacity1;
            }
            set
            {
                this.DataChangeCheck(ref _capacity1, value);
            }
        }

        private decimal? _capacity2;
        public decimal? Capacity2
        {
            get
            {
                return _capacity2;
            }
            set
            {
                this.DataChangeCheck(ref _capacity2, value);
            }
        }

        private decimal? _capacity3;
        public decimal? Capacity3
        {
            get
            {
                return _capacity3;
            }
            set
            {
                this.DataChangeCheck(ref _capacity3, value);
            }
        }

        private decimal? _capacity4;
        public decimal? Capacity4
        {
            get
            {
                return _capacity4;
            }
            set
            {
                this.DataChangeCheck(ref _capacity4, value);
            }
        }

        /// <summary>
        /// D1 follows the same split as Capacity1: it is non-nullable and defaults to 0, while D2
        /// to D4 may be null.
        /// </summary>
        private decimal _d1;
        public decimal D1
        {
            get
            {
                return _d1;
            }
            set
            {
                this.DataChangeCheck(ref _d1, value);
            }
        }

        private decimal? _d2;
        public decimal? D2
        {
            get
            {
                return _d2;
            }
            set
            {
                this.DataChangeCheck(ref _d2, value);
            }
        }

        private decimal? _d3;
        public decimal? D3
        {
            get
            {
                return _d3;
            }
            set
            {
                this.DataChangeCheck(ref _d3, value);
            }
        }

        private decimal? _d4;
        public decimal? D4
        {
            get
            {
                return _d4;
            }
            set
            {
                this.DataChangeCheck(ref _d4, value);
            }
        }

        /// <summary>
        /// All four E slots, E1 included, are nullable, so no E value is sure to be present the way
        /// Capacity1 and D1 are.
        /// </summary>
        private decimal? _e1;
        public decimal? E1
        {
            get
            {
                return _e1;
            }
            set
            {
                this.DataChangeCheck(ref _e1, value);
            }
        }

        private decimal? _e2;
        public decimal? E2
        {
            get
            {
                return _e2;
            }
            set
            {
                this.DataChangeCheck(ref _e2, value);
            }
        }

        private decimal? _e3;
        public decimal? E3
        {
            get
            {
                return _e3;
            }
            set
            {
                this.DataChangeCheck(ref _e3, value);
            }
        }

        private decimal? _e4;
        public decimal? E4
        {
            get
            {
                return _e4;
            }
            set
            {
                this.DataChangeCheck(ref _e4, value);
            }
        }

        /// <summary>
        /// InstrumentType and Ranges are virtual, so an override can replace this getter and setter
        /// and leave out the DataChangeCheck call.
        /// </summary>
        private IInstrumentType _instrumentType;
        public virtual IInstrumentType InstrumentType
        {
            get
            {
                return _instrumentType;
            }
            set
            {
                this.DataChangeCheck(ref _instrumentType, value);
            }
        }

        /// <summary>
        /// Ranges is an int that defaults to 0. The class sets no bound on it and does not tie it
        /// to how many Capacity, D or E slots are filled.
        /// </summary>
        private int _ranges;

        public virtual int Ranges
        {
            get
            {
                return _ranges;
            }
            set
            {
                this.DataChangeCheck(ref _ranges, value);
            }
        }
    }
}
