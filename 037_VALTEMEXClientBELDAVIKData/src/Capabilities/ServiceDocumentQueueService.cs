using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    // ReSharper disable UnusedMember.Global
    internal class ServiceDocumentQueueService : IServiceDocumentQueueService
    {
        private readonly IDataAccessComponent _dac;

        /// <summary>
        /// The constructor for the service document queue service.
        /// </summary>
        /// <param name="dac">The data access component.</param>
        public ServiceDocumentQueueService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// Saves a document queue.
        /// </summary>
        public IServiceDocumentQueue SaveServiceDocumentQueue(IServiceDocumentQueue serviceDocumentQueue)
        {
            // The session is opened per call, so the returned queue is detached from any open
            // session once this method ends.
            using (var ds = _dac.Open())
            {
                // The timestamp is set before Save so the stored row carries it; stale and
                // transfer queries filter on LastUpdated.
                serviceDocumentQueue.LastUpdated = DateTime.Now;
                // The identifier returned by Save is written back so the caller's object carries
                // the stored key after a first save.
                serviceDocumentQueue.EntityId.Id = ds.Save(serviceDocumentQueue);
            }
            return serviceDocumentQueue;
        }

        /// <summary>
        /// Gets all the document queues.
        /// </summary>
        /// <returns>The list of the document queues.</returns>
        public IList<IServiceDocumentQueue> GetAllServiceDocumentQueues()
        {
            IList<IServiceDocumentQueue> allServiceDocumentQueues;
            using (var ds = _dac.Open())
            {
                allServiceDocumentQueues = ds.Query<IServiceDocumentQueue>().Select(s => s).ToList();
            }

            return allServiceDocumentQueues;
        }

        /// <summary>
        /// Deletes a document queue.
        /// </summary>
        /// <param name="fileId">The identifier of the document queue to be deleted.</param>
        public void DeleteServiceDocumentQueue(Identifier<IServiceDocumentQueue> fileId)
        {
            using (var ds = _dac.Open())
            {
                IServiceDocumentQueue file = ds.Read<IServiceDocumentQueue>(fileId.Id);
                ds.Delete(file);
            }
        }

        /// <summary>
        /// Deletes all the document queues within a list.
        /// </summary>
        /// <param name="fileIds">The list of the file identifiers to be deleted.</param>
        public void DeleteServiceDocumentQueues(IList<Identifier<IServiceDocumentQueue>> fileIds)
        {
            using (var ds = _dac.Open())
            {
                foreach (Identifier<IServiceDocumentQueue> fileId in fileIds)
                {
                    IServiceDocumentQueue file = ds.Read<IServiceDocumentQueue>(fileId.Id);
                    ds.Delete(file);
                }
            }
        }

        /// <summary>
        /// Gets all the open and the recently closed document queues.
        /// </summary>
        /// <remarks>
        /// A closed document queue is considered recent it was closed within the expiration days.
        /// </remarks>
        /// <param name="expirationDays">The maximum age of a closed document queue to be considered recent.</param>
        /// <returns>The list of all the open and recently finished document queues.</returns>
        public IList<IServiceDocumentQueue> GetOpenAndRecentlyFinishedServiceDocumentQueues(int expirationDays)
        {
            using (var ds = _dac.Open())
            {
                // Proposed customer changes are joined to customers by CustomerId so each proposed
                // name can be matched on a queue's location number.
                var customerChanges = ds.Query<ProposedCustomerChange>();
                var customers = ds.Query<Customer>();

                // This join is materialized first because the name substitution below runs in
                // memory, not in the database query.
                var proposedChanges = (from customerChange in customerChanges
                                       join customer in customers on customerChange.CustomerId equals customer.Id
                                       select new { customerChange.Name, customer.LocationNumber })
                                       .ToList();


                // Queues are kept if they are open (status 2 not reached and not canceled), or if
                // they are closed or canceled and were last updated within expirationDays. With
                // expirationDays 7, a queue closed 8 days ago is left out.
                var documents = ds.Query<IServiceDocumentQueue>()
                    .Where(x => (x.Status.Id != 2 && x.IsCanceled == false) || ((x.IsCanceled || x.Status.Id == 2) && x.LastUpdated >= DateTime.Now.AddDays(-expirationDays)))
                    .ToList()
                    .Select(queue =>
                    {
                        // When several proposed changes share a location number, only the first
                        // one found is used; without a match the stored name stays.
                        queue.CustomerName = (proposedChanges.FirstOrDefault(l => l.LocationNumber == queue.CustomerLocationNumber)?.Name ?? queue.CustomerName);
                        return queue;
                    }).ToList();

                // The CustomerName change is made on the loaded entities and is only written back
                // if the caller saves them.
                return documents;
            }
        }

        /// <summary>
        /// Gets all the in-progress and the on-hold document queues.
        /// </summary>
        /// <returns>The list with all the in-progress and the on-hold document queues.</returns>
        public IList<IServiceDocumentQueue> GetInprogressServiceDocumentQueues()
        {
            using (var ds = _dac.Open())
            {
                // Status ids 1 and 3 are the ones selected here; canceled queues are left out even
                // if their status is 1 or 3.
                return ds.Query<IServiceDocumentQueue>().Where(x => (x.Status.Id == 1 || x.Status.Id==3) && x.IsCanceled == false).ToList();
            }
        }

        /// <summary>
        /// Gets all the document queues to be transferred.
        /// </summary>
        /// <returns>The list of document queues to be transferred.</returns>
        public IList<IServiceDocumentQueue> GetServiceDocumentQueuesToTransfer()
        {
            using (var ds = _dac.Open())
            {
                // A queue is offered for transfer once status 2 is reached or it was canceled, and
                // only until IsTransferred is set.
                return ds.Query<IServiceDocumentQueue>().Where(x => !x.IsTransferred && (x.Status.Id == 2 || x.IsCanceled)).ToList();
            }
        }

        /// <summary>
        /// Gets the count of not transferred service document queues for given customer
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number</param>
        public int GetNotTransferedServiceDocumentQueuesCount(string customerLocationNumber)
        {
            using (var ds = _dac.Open())
            {
                // A queue counts when the location number matches the primary device's customer or
                // any secondary device's customer; it is counted once even if both match.
                return ds.Query<IServiceDocumentQueue>().Count(x => (x.PrimaryDevice.Customer.LocationNumber == customerLocationNumber || x.SecondaryDevices.Any(sd => sd.Customer.LocationNumber == customerLocationNumber)) && !x.IsTransferred && !x.IsCanceled);
            }
        }

        /// <summary>
        /// Gets the old closed document queues older than given number of days.
        /// </summary>
        /// <remarks>
        /// The age of the document queue is computed based on the document completion date.
        /// So, in this case the 'LastUpdated' value of the document queue is considered to be the completion date.
        /// </remarks>
        /// <param name="daysOlderThan">The age of document queues to be retrieved.</param>
        /// <returns>The list of old document queues.</returns>
        public IList<IServiceDocumentQueue> GetOldTransferredDocumentQueues(int daysOlderThan)
        {
            using (var ds = _dac.Open())
            {
                // The cutoff is today's midnight minus daysOlderThan, so with 30 days a queue
                // updated any time on the 30th day back is included.
                return ds.Query<IServiceDocumentQueue>()
                    .Where(x => (x.IsTransferred || x.IsCanceled) && x.LastUpdated <= DateTime.Today.AddDays(-daysOlderThan)).ToList();
            }
        }

        /// <summary>
        /// Gets a document queue.
        /// </summary>
        /// <param name="fileId">The identifier of the document queue.</param>
        /// <returns>The required document queue.</returns>
        public IServiceDocumentQueue GetServiceDocumentQueue(Identifier<IServiceDocumentQueue> fileId)
        {
            using (var ds = _dac.Open())
            {
                // The session is closed on return, so lazy-loaded members of the result may not be
                // reachable afterwards.
                return ds.Read<IServiceDocumentQueue>(fileId.Id);
            }
        }

        /// <summary>
        /// Gets a document queue.
        /// </summary>
        /// <param name="documentId">The identifier of the document queue.</param>
        /// <returns>The required document queue.</returns>
        public IServiceDocumentQueue GetServiceDocumentQueueByDocumentId(string documentId)
        {
            using (var ds = _dac.Open())
            {
                // If several queues share a DocumentId, only the first one returned is used; null
                // is returned when there is none.
                return ds.Query<IServiceDocumentQueue>().Where(x => x.DocumentId == documentId).FirstOrDefault();
            }
        }

        public IList<IServiceDocumentQueue> GetServiceDocumentsByType(string documentType, string customerLocationNumber, string deviceSerialNumber, DateTime? finishDate)
        {
            using (var ds = _dac.Open())
            {
                // A null deviceSerialNumber, customerLocationNumber or finishDate leaves that
                // filter out; documentType is always applied, and only status 2 queues are
                // returned.
                return ds.Query<IServiceDocumentQueue>().Where(x =>
                    x.ServiceDocumentType.SystemName == documentType
                    && (deviceSerialNumber == null || x.PrimaryDevice.SerialNumber == deviceSerialNumber)
                    && (customerLocationNumber == null || x.PrimaryDevice.Customer.LocationNumber == customerLocationNumber)
                    && (finishDate == null || x.LastUpdated.Date == finishDate.Value.Date)
                    && x.Status.Id == 2).ToList();
            }
        }
    }
}
