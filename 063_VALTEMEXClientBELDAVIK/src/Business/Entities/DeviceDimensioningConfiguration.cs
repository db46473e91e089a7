/*
 * Stores one device's dimensioning setup: a length unit, tolerance, minimum and maximum object
 * size, readability, an optional maximum conveyor speed with its speed unit, and a type string.
 * Each of these goes through DataChangeCheck with its backing field passed by reference, so the
 * base class performs every write. ServerId, DeviceId and ApprovalNumber are plain auto-properties
 * outside that path. Validate always returns valid, so nothing enforces that the minimum size
 * stays below the maximum.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class DeviceDimensioningConfiguration : DataChangedEntityBase<IDeviceDimensioningConfiguration>, IDeviceDimensioningConfiguration
    {
        public long? ServerId { get; set; }


        /// <summary>
        /// Holds the device as a raw long id, not an IDevice reference as in
        /// DeviceBarcodeConfiguration, and defaults to 0.
        /// </summary>
        public long DeviceId { get; set; }

        private ILengthUnitOfMeasure _unitOfMeasure;
        public ILengthUnitOfMeasure UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set { DataChangeCheck(ref _unitOfMeasure, value); }
        }

        private Dimension _tolerance;
        public Dimension Tolerance
        {
            get { return _tolerance; }
            set { DataChangeCheck(ref _tolerance, value); }
        }

        private Dimension _minObjectSize;
        public Dimension MinObjectSize
        {
            get { return _minObjectSize; }
            set { DataChangeCheck(ref _minObjectSize, value); }
        }

        private Dimension _maxObjectSize;
        public Dimension MaxObjectSize
        {
            get { return _maxObjectSize; }
            set { DataChangeCheck(ref _maxObjectSize, value); }
        }

        private Dimension _readability;
        public Dimension Readability
        {
            get { return _readability; }
            set { DataChangeCheck(ref _readability, value); }
        }

        /// <summary>
        /// Nullable, so null and 0 are distinct stored values.
        /// </summary>
        private double? _maxConveyorSpeed;
        public double? MaxConveyorSpeed
        {
            get { return _maxConveyorSpeed; }
            set { DataChangeCheck(ref _maxConveyorSpeed, value); }
        }

        private ISpeedUnitOfMeasure _conveyorUnitOfMeasure;
        public ISpeedUnitOfMeasure ConveyorSpeedUnitOfMeasure
        {
            get { return _conveyorUnitOfMeasure; }
            set { DataChangeCheck(ref _conveyorUnitOfMeasure, value); }
        }

        private string _type;
        public string Type
        {
            get { return _type; }
            set { DataChangeCheck(ref _type, value); }
        }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string ApprovalNumber { get; set; }
    }
}
