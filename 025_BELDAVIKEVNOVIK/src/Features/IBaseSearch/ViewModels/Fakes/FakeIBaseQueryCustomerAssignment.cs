/*
 * Stands in for the iBase customer query with fixed data: fifteen sample customers and two sample
 * devices. Each method waits five seconds, honouring cancellation, then returns one page of its
 * fixed array together with the page count and the array length. The filter and maxResultNumber
 * are ignored, so every query yields the same rows.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Fakes
{
    public class FakeIBaseQueryCustomerAssignment : IIBaseQueryCustomerAssignment
    {
        /// <summary>
        /// The array is static, so every instance pages over the same fifteen entries. At 10 per
        /// page this gives two pages, and the second holds five entries. Entries 09 and 12 share a
        /// CustomerLocationNo.
        /// </summary>
        private static readonly IBaseCustomerDto[] Data = new []
        {
            new IBaseCustomerDto { CustomerLocationNo = "wzP2DPmqxb", CustomerId=99814, City = "Wichita", CustomerName="Sample Customer 01", PostalCode= "67213", StateProvince="KS", StreetAddress="101 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "JTQESgnd8f", CustomerId=22328, City = "Irvine", CustomerName="Sample Customer 02", PostalCode= "92614", StateProvince="CA", StreetAddress="102 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "SU3wHMsVFA", CustomerId=36752, City = "Sinking Spring", CustomerName="Sample Customer 03", PostalCode= "19608", StateProvince="PA", StreetAddress="103 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "Asq15fALCO", CustomerId=90575, City = "Corpus Christi", CustomerName="Sample Customer 04", PostalCode= "78476", StateProvince="TX", StreetAddress="104 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "tyrSBMb3f2", CustomerId=13205, City = "Paducah", CustomerName="Sample Customer 05", PostalCode= "42003", StateProvince="KY", StreetAddress="105 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "BG6C44X3AV", CustomerId=80416, City = "Huntsville", CustomerName="Sample Customer 06", PostalCode= "35806", StateProvince="AL", StreetAddress="106 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "6R7OTVXVTT", CustomerId=91026, City = "New York", CustomerName="Sample Customer 07", PostalCode= "10036", StateProvince="NY", StreetAddress="107 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "0BPTXEFGUL", CustomerId=92518, City = "Louisville", CustomerName="Sample Customer 08", PostalCode= "40202", StateProvince="KY", StreetAddress="108 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "JNT9WOSQ86", CustomerId=88820, City = "Harrisburg", CustomerName="Sample Customer 09", PostalCode= "17102", StateProvince="PA", StreetAddress="109 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "3C87F3YX6H", CustomerId=69335, City = "Harrisburg", CustomerName="Sample Customer 10", PostalCode= "65616", StateProvince="MO", StreetAddress="110 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "H9BR48ITWG", CustomerId=78751, City = "Columbia", CustomerName="Sample Customer 11", PostalCode= "29210", StateProvince="SC", StreetAddress="111 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "JNT9WOSQ86", CustomerId=76468, City = "Boardman", CustomerName="Sample Customer 12", PostalCode= "44512", StateProvince="OH", StreetAddress="112 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "BKPJIU442J", CustomerId=40644, City = "Widen", CustomerName="Sample Customer 13", PostalCode= "25211", StateProvince="WV", StreetAddress="113 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "W5ZLWM88D0", CustomerId=58381, City = "Irvine", CustomerName="Sample Customer 14", PostalCode= "92614", StateProvince="CA", StreetAddress="114 Sample Street" },
            new IBaseCustomerDto { CustomerLocationNo = "GTZFNNDBQD", CustomerId=37068, City = "Irvine", CustomerName="Sample Customer 15", PostalCode= "41171", StateProvince="KY", StreetAddress="115 Sample Street" }
        };

        /// <summary>
        /// There are two devices, so at one item per page there are two pages.
        /// </summary>
        private static readonly IBaseCustomerDeviceDto[] CustomerDeviceData = new[]
        {
            new IBaseCustomerDeviceDto
            {
                AssetNumber = "Asset1",
                Building = "Building1",
                CustomerId = 1,
                CustomerLocationNumber = "001",
                CustomerName = "CustomerTest",
                DeviceId = 1,
                Floor = "Floor1",
                Model = "Model1",
                Room = "Room1",
                SerialNumber = "SN1"
            },
            new IBaseCustomerDeviceDto
            {
                AssetNumber = "Asset2",
                Building = "Building2",
                CustomerId = 2,
                CustomerLocationNumber = "002",
                CustomerName = "CustomerTest2",
                DeviceId = 2,
                Floor = "Floor2",
                Model = "Model2",
                Room = "Room2",
                SerialNumber = "SN2"
            }
        };

        public async Task<QueryCustomerAssignmentsResult> QueryCustomerAssignmentsAsync(FilterDto filter, int pageIndex, int itemsPerPage,
            int maxResultNumber, CancellationToken cancellationToken)
        {
            // Task.Delay throws TaskCanceledException if the token is cancelled during the wait,
            // and in that case no result is built.
            await Task.Delay(TimeSpan.FromSeconds(5), cancellationToken);
            // Pages are 1-based. Page 2 at 10 per page skips 10 and takes up to 10, which here is
            // rows 10 to 14. A page past the end is empty. Page 0 gives a negative skip count,
            // which Skip treats as zero, so it returns the first page.
            var devicesSubList = Data.Skip((pageIndex - 1) * itemsPerPage).Take(itemsPerPage);
            // The cast to decimal keeps the fraction before Ceiling: 15/10 is 1.5, which rounds up
            // to 2, where integer division would give 1. An itemsPerPage of 0 throws
            // DivideByZeroException.
            return new QueryCustomerAssignmentsResult(devicesSubList, (int)Math.Ceiling((decimal)Data.Length / itemsPerPage), Data.Length);
        }

        public async Task<QueryCustomerDevicesResult> QueryCustomerDevicesAssignmentsAsync(FilterDto filter, int pageIndex, int itemsPerPage,
            int maxResultNumber, CancellationToken cancellationToken)
        {
            // This is the same cancellable five-second wait as in the customer query.
            await Task.Delay(TimeSpan.FromSeconds(5), cancellationToken);
            // Paging is 1-based here too, as in the customer query, but it runs over the two
            // device rows.
            var devicesSubList = CustomerDeviceData.Skip((pageIndex - 1) * itemsPerPage).Take(itemsPerPage);
            // Two rows at one per page give two pages, and at 10 per page they give one.
            return new QueryCustomerDevicesResult(devicesSubList, (int)Math.Ceiling((decimal)CustomerDeviceData.Length / itemsPerPage), CustomerDeviceData.Length);
        }
    }
}
