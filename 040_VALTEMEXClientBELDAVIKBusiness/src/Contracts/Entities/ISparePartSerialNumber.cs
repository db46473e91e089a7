using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Spare part serial number
    /// </summary>
    [ContractClass(typeof(SparePartSerialNumberContracts))]
    public interface ISparePartSerialNumber : IEntity<ISparePartSerialNumber>, IValidate
    {
        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        string SerialNumber { get; set; }
        
        /// <summary>
        /// Gets or sets the spare part.
        /// </summary>
        ISparePart SparePart { get; set; }
    }
}
