using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// SparePartOrderStatus Service.
    /// </summary>
    internal interface ISparePartOrderStatusService
    {
        /// <summary>
        /// Gets all SparePartOrderStatus.
        /// </summary>
        /// <returns>Return all SparePartOrderStatus on success.</returns>
        IList<ISparePartOrderStatus> GetAllSparePartOrderStatuss();

        /// <summary>
        /// Gets the SparePartOrderStatus.
        /// </summary>
        /// <param name="id">The SparePartOrderStatus Id.</param>
        /// <returns>Return SparePartOrderStatus on success.</returns>
        ISparePartOrderStatus GetSparePartOrderStatus(Identifier<ISparePartOrderStatus> id);

        /// <summary>
        /// Gets the SparePartOrderStatus by Code.
        /// </summary>
        /// <param name="code">The SparePartOrderStatus Code.</param>
        /// <returns>Return SparePartOrderStatus on success.</returns>
        ISparePartOrderStatus GetSparePartOrderStatusByCode(string code);
    }
}
