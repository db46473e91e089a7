/*
 * Declares a spare parts order: where and how to ship, attention line, its detail lines, creation
 * date, status and assignment, flags for cancelled, matched and syncing, and the customer's name
 * and address as strings.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SparePartsOrder entity.
    /// </summary>
    public interface ISparePartsOrder : IEntity, IEntity<ISparePartsOrder>
    {
        /// <summary>
        /// AssigmentId is a plain string, kept beside the Assignment entity reference.
        /// </summary>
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
        IAssignment Assignment { get; set; }
        bool IsMatched { get; set; }
        bool Syncing { get; set; }
        string CustomerAddress { get; set; }
        string CustomerCity { get; set; }
        string CustomerState { get; set; }
        string CustomerPostalCode { get; set; }
        string CustomerCountry { get; set; }
    }
}
