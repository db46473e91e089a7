/*
 * Reads, saves and deletes service document queue records through the injected data access
 * component. Every method opens its own data access scope and disposes it before returning, and
 * list results are materialized with ToList while the scope is still open. Saving stamps
 * LastUpdated with the local clock, and the time-window queries compare against that stamp. Apart
 * from the component, no state is shared between calls.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ServiceDocumentQueueService : IServiceDocumentQueueService
    {
        private readonly IDataAccessComponent _dac;

        public ServiceDocumentQueueService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IServiceDocumentQueue SaveServiceDocumentQueue(IServiceDocumentQueue serviceDocumentQueue)
        {
            using (var dataAccess = _dac.Open())
            {
                // The stamp is set before Save so the stored record carries it; it uses local
                // DateTime.Now, the same clock the expiration filters read.
                serviceDocumentQueue.LastUpdated = DateTime.Now;
                // The id returned by Save is written back into EntityId, so the caller's instance,
                // which is also the return value, now carries its identifier.
                serviceDocumentQueue.EntityId.Id = dataAccess.Save(serviceDocumentQueue);
            }
            return serviceDocumentQueue;

        }

        public IList<IServiceDocumentQueue> GetAllServiceDocumentQueues()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentQueue>().Select(s => s).ToList();
            }
        }

        public void DeleteServiceDocumentQueue(Identifier<IServiceDocumentQueue> fileId)
        {
            using (var dataAccess = _dac.Open())
            {
                dataAccess.Delete(dataAccess.Read<IServiceDocumentQueue>(fileId.Id));
            }
        }

        /// <summary>
        /// One scope serves all deletes; each id is read and deleted in list order, and an empty
        /// list deletes nothing.
        /// </summary>
        public void DeleteServiceDocumentQueues(IList<Identifier<IServiceDocumentQueue>> fileIds)
        {
            using (var dataAccess = _dac.Open())
            {
                foreach (var id in fileIds)
                {
                    dataAccess.Delete(dataAccess.Read<IServiceDocumentQueue>(id.Id));
                }
            }
        }

        /// <summary>
        /// Uncanceled records whose status id is not 2 are kept whatever their age; canceled or
        /// status-2 records are kept only if updated within the window. Example: with
        /// expirationDays 7 and the time now at 15:00 on day 10, the cutoff is 15:00 on day 3.
        /// </summary>
        public IList<IServiceDocumentQueue> GetOpenAndRecentlyFinishedServiceDocumentQueues(int expirationDays)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentQueue>().Where(x => (x.Status.Id != 2 && x.IsCanceled == false) ||
                ((x.IsCanceled || x.Status.Id == 2) && x.LastUpdated >= DateTime.Now.AddDays(-expirationDays))).ToList();
            }
        }

        /// <summary>
        /// Only records with status id 1 or 3 that are not canceled qualify.
        /// </summary>
        public IList<IServiceDocumentQueue> GetInprogressServiceDocumentQueues()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentQueue>().Where(x => (x.Status.Id == 1 ||
                    x.Status.Id == 3) && x.IsCanceled == false).ToList();
            }
        }

        /// <summary>
        /// Selects untransferred records that have status id 2 or are canceled.
        /// </summary>
        public IList<IServiceDocumentQueue> GetServiceDocumentQueuesToTransfer()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentQueue>().Where(x => x.IsTransferred == false &&
                (x.Status.Id == 2 || x.IsCanceled == true)).ToList();
            }
        }

        /// <summary>
        /// A record counts once if its primary device or any of its secondary devices belongs to
        /// the location, even when several devices match; transferred and canceled records are
        /// excluded.
        /// </summary>
        public int GetNotTransferedServiceDocumentQueuesCount(string customerLocationNumber)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentQueue>().Count(x => (x.PrimaryDevice.Customer.LocationNumber == customerLocationNumber ||
                        x.SecondaryDevices.Any(sd => sd.Customer.LocationNumber == customerLocationNumber))
                    && !x.IsTransferred && !x.IsCanceled);
            }
        }

        /// <summary>
        /// Uses DateTime.Today (midnight), not Now, so with daysOlderThan 30 the cutoff is midnight
        /// 30 days back, and a transferred or canceled record qualifies if updated at or before it.
        /// </summary>
        public IList<IServiceDocumentQueue> GetOldTransferredDocumentQueues(int daysOlderThan)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentQueue>().Where(x => (x.IsTransferred || x.IsCanceled)
                    && x.LastUpdated <= DateTime.Today.AddDays(-daysOlderThan)).ToList();
            }
        }

        public IServiceDocumentQueue GetServiceDocumentQueue(Identifier<IServiceDocumentQueue> fileId)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Read<IServiceDocumentQueue>(fileId.Id);
            }
        }

        /// <summary>
        /// Returns null when no record has this DocumentId.
        /// </summary>
        public IServiceDocumentQueue GetServiceDocumentQueueByDocumentId(string documentId)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentQueue>().Where(x => x.DocumentId == documentId).FirstOrDefault();
            }
        }

        /// <summary>
        /// A null serial number, location or finishDate drops that criterion; the type and status
        /// id 2 are always required, and finishDate compares calendar dates only.
        /// </summary>
        public IList<IServiceDocumentQueue> GetServiceDocumentsByType(string documentType, string customerLocationNumber, string deviceSerialNumber, DateTime? finishDate)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<IServiceDocumentQueue>().Where(x => x.ServiceDocumentType.SystemName == documentType
                    && (deviceSerialNumber == null || x.PrimaryDevice.SerialNumber == deviceSerialNumber)
                    && (customerLocationNumber == null || x.PrimaryDevice.Customer.LocationNumber == customerLocationNumber)
                    && (finishDate == null || x.LastUpdated.Date == finishDate.Value.Date)
                    && x.Status.Id == 2
                     ).ToList();
            }
        }
    }
}
