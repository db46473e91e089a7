using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Spare parts service data.
    /// </summary>
   [ServiceContract]
   [PreserveObjectReferenceBehavior]
    public interface ISparePartsService : IServiceContractBase
    {
        /// <summary>
        /// Add spare parts orders
        /// </summary>
        /// <param name="orders">Compressed message list of spare parts order, including technician notes if any</param>
        /// <param name="technicianNumber">The Technician Number</param>
       [OperationContract]
        void AddTechnicianSparePartsOrders(CompressedMessage<IList<SparePartsOrder>> orders, string technicianNumber);

        /// <summary>
        /// Gets technician spare parts orders
        /// </summary>
        /// <param name="technicianNumber">The Technician Number</param>
        /// <returns>Compressed message list of spare parts order, including technician notes if any</returns>
       [OperationContract]
        CompressedMessage<IEnumerable<SparePartsOrder>> GetTechnicianOrdersWithTrackingInfo(string technicianNumber);

        /// <summary>
        /// Method that retrieves the Spare part Order Status from the S4 system. 
        /// </summary>
        /// <param name="orders">Compressed list of Part Orders</param>
        /// <returns>Order statuses returned from the S4</returns>
       [OperationContract]
        CompressedMessage<IList<SparePartOrderItemStatus>> CheckSparePartOrderStatus(CompressedMessage<IList<string>> orders);

        /// <summary>
        /// Gets technician spare parts orders
        /// </summary>
        /// <param name="technicianNumber">The Technician Number</param>
        /// <returns>Compressed message list of spare parts order, including technician notes if any</returns>
       [OperationContract]
        CompressedMessage<IEnumerable<SparePartsOrder>> GetTechnicianOrdersForInitialSync(string technicianNumber);
    }
}
