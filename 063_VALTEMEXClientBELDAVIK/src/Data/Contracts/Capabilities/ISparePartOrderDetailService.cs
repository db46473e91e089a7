using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// SparePartOrderDetail Service.
    /// </summary>
    internal interface ISparePartOrderDetailService
    {
        /// <summary>
        /// Gets the SparePartOrderDetails by AssignmentId.
        /// </summary>
        /// <param name="assignmentId">The AssignmentId.</param>
        /// <returns>Return SparePartOrderDetails.</returns>
        IList<ISparePartOrderDetail> GetSparePartOrderDetailsForAssignment(string assignmentId);

        /// <summary>
        /// Gets the SparePartOrderDetails by SparePartOrderId.
        /// </summary>
        /// <param name="sparePartOrderId">The SparePartOrderId.</param>
        /// <returns>Return SparePartOrderDetails.</returns>
        IList<ISparePartOrderDetail> GetSparePartOrderDetailsForSparePartOrder(long sparePartOrderId);
    }
}
