/*
 * Declares how spare-part order detail lines are initialized and fetched. Fetches work either for
 * an assignment identified by a string or for a spare-part order identified by a long.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    public interface ISparePartOrderDetailProcess
    {
        ISparePartOrderDetail InitializeCustomer();

        IList<ISparePartOrderDetail> GetSparePartOrderDetailsForAssignment(string assignmentId);

        IList<ISparePartOrderDetail> GetSparePartOrderDetailsForSparePartOrder(long sparePartOrderId);
    }
}
