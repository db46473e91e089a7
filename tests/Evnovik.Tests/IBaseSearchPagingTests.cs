/*
 * Drives the iBase customer selector through filtering and paging against an ICustomerService from
 * DataFakes, whose SearchIBaseCustomers answers with the slice of 25 customers between FromRecord
 * and ToRecord and records every request. The selector reaches that service through
 * WcfIBaseQueryCustomerAssignment and the local Factory. Its results arrive after the commands
 * return, so each step polls with WaitFor until the rows, page index and LoadsData settle. The
 * recorded FromRecord values then show the order of record ranges the selector asked for.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl;
using BELDAVIK.WPF.Core.Prop;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using Xunit;
using Tests.Shared;

namespace Evnovik.Tests
{
    public class IBaseSearchPagingTests
    {
        public IBaseSearchPagingTests()
        {
            // Touching TestEnvironment runs its static set-up once per process, before the first
            // test builds anything.
            TestEnvironment.Ensure();
        }

        [Fact]
        public void CustomerSelector_PagesThroughTheCustomersTheServiceAnswers()
        {
            // The server's iBase: 25 customers, answered by record range as the WCF contract asks.
            var customers = Enumerable.Range(1, 25).Select(i => new CustomerHeader { CustomerId = i, CustomerLocationNumber = "L" + i, CustomerName = "Acme " + i }).ToList();
            // Filled from inside the service callback, which need not run on the test thread, so
            // additions take a lock.
            var requests = new List<CustomerIBaseSearchRequest>();
            var service = DataFakes.Fake<ICustomerService>(new Dictionary<string, Func<object[], object>>
            {
                {
                    nameof(ICustomerService.SearchIBaseCustomers), a =>
                    {
                        var request = (CustomerIBaseSearchRequest)a[0];
                        lock (requests) requests.Add(request);
                        // ToRecord counts as inclusive: a range 20..29 gives Skip(20).Take(10),
                        // which yields only the last 5 customers, L21 to L25.
                        return new CustomerIBaseSearchResponse
                        {
                            Customers = customers.Skip(request.FromRecord).Take(request.ToRecord - request.FromRecord + 1).ToList(),
                            TotalRecordsCount = customers.Count
                        };
                    }
                }
            });
            var filter = new IBaseSearchFilterModel();
            var selector = new IBaseSearchCustomerSelectorModel(new WcfIBaseQueryCustomerAssignment(new Factory(service)), filter);
            selector.AssignEvents();
            filter.CustomerName.Value = "Acme";

            filter.FilterCommand.Execute(null);
            // At 10 rows a page, 25 customers make 3 pages, and the first page starts at L1.
            WaitFor(() => selector.Customers.Count == 10 && !selector.LoadsData.Value);
            Assert.Equal(3, selector.PagesCount.Value);
            Assert.Equal("L1", selector.Customers.First().CustomerLocationNo);

            selector.NextPageCommand.Execute(null);
            // Page 2 starts at record 10, so its first row is L11.
            WaitFor(() => selector.CurrentPageIndex.Value == 2 && selector.Customers.First().CustomerLocationNo == "L11" && !selector.LoadsData.Value);
            selector.NextPageCommand.Execute(null);
            // Page 3 holds records 20 to 24 only, so it has 5 rows and no next page.
            WaitFor(() => selector.CurrentPageIndex.Value == 3 && selector.Customers.Count == 5 && !selector.LoadsData.Value);
            Assert.False(selector.NextPageCommand.CanExecute(null));

            selector.PrevPageCommand.Execute(null);
            WaitFor(() => selector.CurrentPageIndex.Value == 2 && selector.Customers.Count == 10 && !selector.LoadsData.Value);
            Assert.Equal("L11", selector.Customers.First().CustomerLocationNo);
            // Four requests in order: filter (0), next (10), next (20), previous (10), so
            // returning to page 2 asks the service again.
            Assert.Equal(new[] { 0, 10, 20, 10 }, requests.Select(r => r.FromRecord).ToArray());
            // The filter's name goes out with every request, paging ones included.
            Assert.All(requests, r => Assert.Equal("Acme", r.CustomerName));

            // A larger page size leaves a single page: the selector moves to it and shows its rows.
            selector.ItemsPerPage.Value = 30;
            // Page size 30 covers all 25 customers, so PagesCount drops to 1 and the index goes
            // back to 1.
            WaitFor(() => selector.CurrentPageIndex.Value == 1 && selector.Customers.Count == 25 && !selector.LoadsData.Value);
            Assert.Equal(1, selector.PagesCount.Value);
        }

        /// <summary>
        /// Polls every 20 ms and fails the test with "timed out" once 10 seconds pass without the
        /// condition holding.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Returns the same service on every create and does nothing on release, so every request
        /// reaches the one callback and list.
        /// </summary>
        private class Factory : ICustomerServiceFactory
        {
            private readonly ICustomerService _service;

            public Factory(ICustomerService service)
            {
                _service = service;
            }

            public ICustomerService CreateCustomerService() => _service;

            public void ReleaseCustomerService(ICustomerService service)
            {
            }
        }
    }
}
