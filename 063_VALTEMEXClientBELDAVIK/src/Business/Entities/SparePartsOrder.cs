/*
 * Holds a spare parts order: where and how to ship it, customer name and address fields, status
 * and flags, and its detail lines. Two read-only properties are computed from state:
 * TrackingNumbers joins the distinct tracking numbers across all detail lines, and HasSendError
 * checks for status code "E".
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{   
    [ExcludeFromCodeCoverage]
    public class SparePartsOrder : VALTEMEX.Business.Core.EntityBase<ISparePartsOrder>, ISparePartsOrder 
    {
        public SparePartsOrder()
        {
            // Starting with an empty list means TrackingNumbers returns an empty string for a new
            // order instead of touching a null list.
            this.SpareParts = new List<ISparePartOrderDetail>();
        }

        #region IValidate Properties
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        #region Properties
        public string AssigmentId { get; set; }
        
        public IShipToType ShipPartsTo { get; set; }
        public IShippingMethod ShippingMethod { get; set; }
        public string AttentionTo { get; set; }
        public IList<ISparePartOrderDetail> SpareParts { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public string CustomerLocationNumber { get; set; }
        public ISparePartOrderStatus OrderStatus { get; set; }
        public string CustomerName { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsMatched { get; set; }
        public string TrackingNumbers
        {
            get
            {
                // SpareParts can still be set to null through the setter, so this guard returns an
                // empty string in that case.
                if (this.SpareParts != null)
                {
                    // Joins only when at least one detail line has a tracking number. Otherwise
                    // the empty-string return below applies.
                    if (SpareParts.Count(x => x.TrackingNumbers.Count() > 0) > 0)
                    {
                        // Flattens every line's tracking numbers and removes duplicates before
                        // joining with ", ". For example, lines holding A and B, and then B, give
                        // "A, B".
                        return string.Join(", ", this.SpareParts.SelectMany(h => h.TrackingNumbers).Select(y => y.TrackingNumber).Distinct());
                    }
                }

                return string.Empty;
            }
        }

        public bool HasSendError
        {
            get
            {
                // A null OrderStatus counts as no error. Only the exact code "E" sets this
                // property to true.
                return this.OrderStatus != null && this.OrderStatus.Code == "E";
            }
        }


        public bool IsCompleted { get; set; }

        public string CustomerAddress { get; set; }

        public string CustomerCity { get; set; }

        public string CustomerState { get; set; }

        public string CustomerPostalCode { get; set; }

        public string CustomerCountry { get; set; }
        #endregion

    }
}
