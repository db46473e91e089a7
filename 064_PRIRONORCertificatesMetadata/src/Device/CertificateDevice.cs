/*
 * Holds one device from a certificate's metadata as mutable properties that the mappers fill in
 * after construction. Each string property is backed by a field that starts as an empty string,
 * and its setter turns null into an empty string, so a reader never gets null from these
 * properties. UnitOfMeasure has no such default, and Ranges starts as an empty immutable array.
 */
using System.Collections.Immutable;
using PRIRONOR.UnitsOfMeasure;

namespace PRIRONOR.Certificates.Metadata.Device
{
    /// <summary>
    /// A device named on the certificate. String properties store null as an empty string.
    /// </summary>
    public class CertificateDevice
    {
        private string _serialNumber = string.Empty;
        public string SerialNumber
        {
            get { return _serialNumber; }
            // Assigning null stores an empty string. A mapper can therefore copy an absent source
            // value straight in, and callers can compare with string.Empty instead of checking for
            // null.
            set { _serialNumber = value ?? string.Empty; }
        }

        private string _assetNumber = string.Empty;
        public string AssetNumber
        {
            get { return _assetNumber; }
            set { _assetNumber = value ?? string.Empty; }
        }

        private string _deviceClass = string.Empty;
        public string DeviceClass
        {
            get { return _deviceClass; }
            set { _deviceClass = value ?? string.Empty; }
        }

        /// <summary>
        /// Null when the data names no known unit.
        /// </summary>
        public MassUnit UnitOfMeasure { get; set; }

        private string _modelName = string.Empty;
        public string ModelName
        {
            get { return _modelName; }
            set { _modelName = value ?? string.Empty; }
        }

        private string _modelType = string.Empty;
        public string ModelType
        {
            get { return _modelType; }
            set { _modelType = value ?? string.Empty; }
        }

        private string _manufacturer = string.Empty;
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value ?? string.Empty; }
        }

        private string _rangeType = string.Empty;
        public string RangeType
        {
            get { return _rangeType; }
            set { _rangeType = value ?? string.Empty; }
        }

        private string _description = string.Empty;
        public string Description
        {
            get { return _description; }
            set { _description = value ?? string.Empty; }
        }

        private string _configurationName = string.Empty;
        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value ?? string.Empty; }
        }

        private string _location = string.Empty;
        public string Location
        {
            get { return _location; }
            set { _location = value ?? string.Empty; }
        }

        /// <summary>
        /// Starts as an empty array, so a device whose data gave no ranges reports a zero-length
        /// Ranges. JsonMetadataModelMapper replaces it with the ranges it collected, in slot order.
        /// </summary>
        public ImmutableArray<DeviceRange> Ranges { get; set; } = ImmutableArray<DeviceRange>.Empty;
    }
}
