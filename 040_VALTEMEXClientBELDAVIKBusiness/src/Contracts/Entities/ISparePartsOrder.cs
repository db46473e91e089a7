/*
 * A spare parts order made of shipping choices, customer name and address, status flags and a list
 * of detail lines, where each detail line points back to its order.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a spare part order
    /// </summary>
    [ContractClass(typeof(SparePartsOrderContracts))]
    public interface ISparePartsOrder : IEntity<ISparePartsOrder>, IValidate
    {        
        string AssigmentId { get; set; }   
        IShipToType ShipPartsTo { get; set; }
        IShippingMethod ShippingMethod { get; set; }
        string AttentionTo { get; set; }

        IList<ISparePartOrderDetail> SpareParts { get; set; }
        System.DateTime CreatedDate { get; set; }
        string CustomerLocationNumber { get; set; }

        ISparePartOrderStatus OrderStatus { get; set; }

        string CustomerName { get; set; }

        bool IsCancelled { get; set; }

        bool IsMatched { get; set; }

        /// <summary>
        /// Only a getter is declared, so code working through this interface can read it but not
        /// assign it; it is one string rather than the per-detail ISparePartOrderTracking lists.
        /// </summary>
        string TrackingNumbers { get; }

        /// <summary>
        /// Also getter-only, so callers can test it but never set it through this contract.
        /// </summary>
        bool HasSendError { get; }

        string CustomerAddress { get; set; }
        string CustomerCity { get; set; }
        string CustomerState { get; set; }
        string CustomerPostalCode { get; set; }
        string CustomerCountry { get; set; }
    }
}
