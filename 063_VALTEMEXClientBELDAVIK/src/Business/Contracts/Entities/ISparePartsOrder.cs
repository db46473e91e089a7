/*
 * A spare parts order raised for an assignment. It holds the ship-to type and shipping method, the
 * ordered detail lines and the order status. It also carries the customer name and location
 * number, cancellation and matching flags, and customer address fields.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface ISparePartsOrder : IEntity<ISparePartsOrder>, IValidate
    {
        string AssigmentId { get; set; }
        IShipToType ShipPartsTo { get; set; }
        IShippingMethod ShippingMethod { get; set; }
        string AttentionTo { get; set; }
        IList<ISparePartOrderDetail> SpareParts { get; set; }
        DateTime CreatedDate { get; set; }
        string CustomerLocationNumber { get; set; }
        ISparePartOrderStatus OrderStatus { get; set; }
        string CustomerName { get; set; }
        bool IsCancelled { get; set; }
        bool IsMatched { get; set; }
        /// <summary>
        /// TrackingNumbers and HasSendError have no setter, so the implementing class supplies
        /// their values and callers cannot assign them.
        /// </summary>
        string TrackingNumbers { get; }
        bool HasSendError { get; }

        // Fall-back values for accounts that don't have a monitoring location.
        string CustomerAddress { get; set; }
        string CustomerCity { get; set; }
        string CustomerState { get; set; }
        string CustomerPostalCode { get; set; }
        string CustomerCountry { get; set; }
    }
}
