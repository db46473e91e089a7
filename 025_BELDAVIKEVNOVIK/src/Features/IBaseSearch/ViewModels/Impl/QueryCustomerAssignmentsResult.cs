/*
 * Carries one page of customer rows with the page count and the total number of matches. The
 * selector caps the total it shows at 500 and sets its over-size flag when the total is above 500.
 */
using System.Collections.Generic;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public class QueryCustomerAssignmentsResult
    {
        public IEnumerable<IBaseCustomerDto> Customers { get; }

        public int PagesCount { get; }

        public int RecordsCount { get; }

        public QueryCustomerAssignmentsResult(IEnumerable<IBaseCustomerDto> customers, int pagesCount, int recordsCount)
        {
            Customers = customers;
            PagesCount = pagesCount;
            RecordsCount = recordsCount;
        }
    }
}
