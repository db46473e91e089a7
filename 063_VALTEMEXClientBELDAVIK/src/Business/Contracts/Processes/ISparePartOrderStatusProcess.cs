/*
 * Declares read-only access to spare-part order statuses: the full list, one status by identifier,
 * or one by code. No member here adds, updates or deletes.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface ISparePartOrderStatusProcess
    {
        IList<ISparePartOrderStatus> GetAllSparePartOrderStatuss();

        ISparePartOrderStatus GetSparePartOrderStatus(Identifier<ISparePartOrderStatus> id);

        ISparePartOrderStatus GetSparePartOrderStatusByCode(string code);
    }
}
