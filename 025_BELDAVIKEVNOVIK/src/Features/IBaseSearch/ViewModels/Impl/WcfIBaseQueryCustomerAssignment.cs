/*
 * Runs the iBase customer and device searches against a remote customer service obtained from a
 * factory. Each query turns the 1-based page into an inclusive record range and creates a service
 * client. It then runs the blocking search call on a task, releases the client in a finally block,
 * and maps the response into DTOs with a page count. Failures in creating the client or in the
 * search are logged, shown in a message box and rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Castle.Core.Logging;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMUtilities;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public class WcfIBaseQueryCustomerAssignment : IIBaseQueryCustomerAssignment
    {
        private readonly ICustomerServiceFactory _customerServiceFactory;

        /// <summary>
        /// Until a logger is assigned, messages go to NullLogger, which discards them.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public WcfIBaseQueryCustomerAssignment(ICustomerServiceFactory customerServiceFactory)
        {
            _customerServiceFactory = customerServiceFactory;
        }

        public async Task<QueryCustomerAssignmentsResult> QueryCustomerAssignmentsAsync(FilterDto filter, int pageIndex, int itemsPerPage, int maxResultNumber, CancellationToken cancellationToken)
        {
            ICustomerService customerService;

            // This is an inclusive, zero-based range: page 3 at 20 per page asks for records 40 to
            // 59.
            var fromRecord = ((pageIndex - 1) * itemsPerPage);
            var toRecord = pageIndex * itemsPerPage - 1;

            try
            {
                customerService = _customerServiceFactory.CreateCustomerService();
            }
            catch (Exception e)
            {
                HandleError("Error while trying to obtain ICustomerService client", e);
                // Rethrowing after the message keeps the failure visible to the caller. The
                // finally block below is not reached here, since no client exists to release.
                throw;
            }

            CustomerIBaseSearchResponse response;
            try
            {
                // The search call is synchronous, so it runs on a task. The token only stops the
                // task from starting and does not abort a call that is already running. The
                // filter's CustomerId is sent as the location number. The technician number and
                // the direct-user flag come from Utilities for the current user.
                response = await Task.Factory.StartNew(()=>customerService.SearchIBaseCustomers(new CustomerIBaseSearchRequest {
                AssetNumber = filter.AssestNumber,
                CustomerLocationNumber = filter.CustomerId,
                CustomerName = filter.CustomerName,
                SerialNumber = filter.SerialNumber,
                FromRecord = fromRecord,
                ToRecord = toRecord,
                TechnicianNumber = Utilities.GetDsmUserName(),
                MaxResultNumber = maxResultNumber,
                IsTechnicianDirect = Utilities.IsDirectUser()
                }),cancellationToken);
            }
            catch (Exception e)
            {
                HandleError("Error while trying to iBaseSearch query",e);
                throw;
            }
            finally
            {
                // This runs whether the search succeeded or threw, once the awaited task has
                // finished.
                _customerServiceFactory.ReleaseCustomerService(customerService);
            }
            // The page count covers only up to maxResultNumber records, while the returned total
            // stays the full count. For example, 250 records with a maximum of 100 and 20 per page
            // give 5 pages and a total of 250.
            var totalPages = (int)Math.Ceiling((decimal)Math.Min(response.TotalRecordsCount, maxResultNumber) / itemsPerPage);
            return new QueryCustomerAssignmentsResult(
                response.Customers.Select(x => new IBaseCustomerDto
                {
                    CustomerId = x.CustomerId,
                    CustomerName = x.CustomerName,
                    CustomerLocationNo = x.CustomerLocationNumber,
                    City = x.City,
                    PostalCode = x.PostalCode,
                    StateProvince = x.StateProvince,
                    StreetAddress = x.StreetAddress,
                    StreetAddress2 = x.StreetAddress2
                }),
                totalPages,
                response.TotalRecordsCount);
        }

        public async Task<QueryCustomerDevicesResult> QueryCustomerDevicesAssignmentsAsync(FilterDto filter, int pageIndex, int itemsPerPage, int maxResultNumber,
            CancellationToken cancellationToken)
        {
            ICustomerService customerService;

            var fromRecord = ((pageIndex - 1) * itemsPerPage);
            var toRecord = pageIndex * itemsPerPage - 1;

            try
            {
                customerService = _customerServiceFactory.CreateCustomerService();
            }
            catch (Exception e)
            {
                HandleError("Error while trying to obtain ICustomerService client", e);
                throw;
            }

            DeviceIBaseSearchResponse response;
            try
            {
                // This sends the same request as the customer search, but to the device search.
                response = await Task.Factory.StartNew(() => customerService.SearchIBaseCustomerDevices(new CustomerIBaseSearchRequest
                {
                    AssetNumber = filter.AssestNumber,
                    CustomerLocationNumber = filter.CustomerId,
                    CustomerName = filter.CustomerName,
                    SerialNumber = filter.SerialNumber,
                    FromRecord = fromRecord,
                    ToRecord = toRecord,
                    TechnicianNumber = Utilities.GetDsmUserName(),
                    MaxResultNumber = maxResultNumber,
                    IsTechnicianDirect = Utilities.IsDirectUser()
                }), cancellationToken);
            }
            catch (Exception e)
            {
                HandleError("Error while trying to iBaseSearch query", e);
                throw;
            }
            finally
            {
                _customerServiceFactory.ReleaseCustomerService(customerService);
            }
            // This uses the same capped page count as the customer query.
            var totalPages = (int)Math.Ceiling((decimal)Math.Min(response.TotalRecordsCount, maxResultNumber) / itemsPerPage);
            return new QueryCustomerDevicesResult(
                response.Devices.Select(x => new IBaseCustomerDeviceDto
                {
                    CustomerId = x.CustomerId,
                    CustomerName = x.CustomerName,
                    Model = x.Model,
                    CustomerLocationNumber = x.CustomerLocationNumber,
                    Building = x.Building,
                    Room = x.Room,
                    SerialNumber = x.SerialNumber,
                    DeviceId = x.DeviceId,
                    Floor = x.Floor,
                    AssetNumber = x.AssetNumber
                }),
                totalPages,
                response.TotalRecordsCount);
        }

        /// <summary>
        /// Logs the error and then blocks on a modal message box until the user dismisses it.
        /// Because the method is virtual, a subclass can report errors in another way.
        /// </summary>
        protected virtual void HandleError(string message, Exception ex)
        {
            Logger.Error(message, ex);
            MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }
}
