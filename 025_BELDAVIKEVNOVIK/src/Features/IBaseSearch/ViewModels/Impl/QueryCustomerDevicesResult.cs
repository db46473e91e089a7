/*
 * Carries one page of device rows with the page count and the total number of matches. The
 * selector caps the total it shows at 500 and sets its over-size flag when the total is above 500.
 */
using System.Collections.Generic;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public class QueryCustomerDevicesResult
    {
        public IEnumerable<IBaseCustomerDeviceDto> Devices { get; }

        public int PagesCount { get; }

        public int RecordsCount { get; }

        public QueryCustomerDevicesResult(IEnumerable<IBaseCustomerDeviceDto> devices, int pagesCount, int recordsCount)
        {
            Devices = devices;
            PagesCount = pagesCount;
            RecordsCount = recordsCount;
        }
    }
}
