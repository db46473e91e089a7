/*
 * Contract for an entity that ties one device to one barcode instrument type.
 */
using System;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IDeviceBarcodeConfiguration : IEntity<IDeviceBarcodeConfiguration>, IValidate
    {
        /// <summary>
        /// Nullable, so null means no server identifier is held.
        /// </summary>
        Nullable<long> ServerId { get; set;}

        IDevice Device { get; set; }

        IBarcodeInstrumentType BarcodeInstrumentType { get; set; }
    }
}
