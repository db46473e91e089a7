/*
 * Asynchronous, cancellable queries for customer assignments and customer devices. Both take a
 * filter, a page index, a page size and a cap on total results.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public interface IIBaseQueryCustomerAssignment
    {
        Task<QueryCustomerAssignmentsResult> QueryCustomerAssignmentsAsync(FilterDto filter, int pageIndex, int itemsPerPage, int maxResultNumber, CancellationToken cancellationToken);

        Task<QueryCustomerDevicesResult> QueryCustomerDevicesAssignmentsAsync(FilterDto filter, int pageIndex,
            int itemsPerPage, int maxResultNumber, CancellationToken cancellationToken);
    }
}
