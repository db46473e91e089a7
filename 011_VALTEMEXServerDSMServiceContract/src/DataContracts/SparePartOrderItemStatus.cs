/*
 * Maps an order item's delivery-complete flag from the OData set DeliveryCompleteIndicatorSet.
 * None of its properties carry [DataMember], and the OData mapping skips HasError.
 */
#region

using System;
using System.Runtime.Serialization;
using ODataIntegration;

#endregion


namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    [ODataEntityType("DeliveryCompleteIndicatorSet")]
    public class SparePartOrderItemStatus : BaseODataEntity
    {
        /// <summary>
        /// The OData name PartOrderId differs from this property's name.
        /// </summary>
        [ODataProperty("PartOrderId")]
        public string PartOrderItemId { get; set; }

        [ODataProperty("DeliveryCompleteFlag")]
        public bool Completed { get; set; }

        [ODataIgnore]
        public bool HasError { get; set; }
    }
}
