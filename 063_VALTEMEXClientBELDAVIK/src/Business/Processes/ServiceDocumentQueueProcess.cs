/*
 * Manages queued service documents: both their records behind IServiceDocumentQueueService and the
 * local files each record points to. Every remote operation runs between OpenSession and
 * CloseSession, with a fresh proxy per call and CloseSession in finally so it runs even if the
 * call throws. Deletion works in two steps: a static helper removes the local PDF, data and
 * document files first, and then the record is deleted remotely. The identifier overload first
 * fetches the record in its own session, so deleting by id uses two sessions in a row. Queries
 * translate data-contract entities into business entities before the session closes.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    public class ServiceDocumentQueueProcess : IServiceDocumentQueueProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ServiceDocumentQueueProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Creates a new, unsaved queue entity locally, without any session or remote call.
        /// SaveServiceDocumentQueue is what sends it to the service.
        /// </summary>
        public IServiceDocumentQueue InitializeServiceDocumentQueue()
        {
            return new ServiceDocumentQueue();
        }

        public IList<IServiceDocumentQueue> GetAllServiceDocumentQueues()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.GetAllServiceDocumentQueues())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceDocumentQueue SaveServiceDocumentQueue(IServiceDocumentQueue serviceDocumentQueue)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The entity is converted to data-contract form and saved. The entity the service
                // returns is then translated back, so the caller receives the service's version of
                // the saved queue.
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.SaveServiceDocumentQueue(serviceDocumentQueue.ToDataEntity())).ToBusinessEntity();

            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Looks the record up by id first because the file paths needed for local cleanup live on
        /// the entity, not on the identifier.
        /// </summary>
        public void DeleteServiceDocumentQueue(Identifier<IServiceDocumentQueue> serviceDocumentQueuefileId)
        {
            DeleteServiceDocumentQueue(GetServiceDocumentQueue(serviceDocumentQueuefileId));
        }

        public void DeleteServiceDocumentQueue(IServiceDocumentQueue serviceDocumentQueue)
        {
            // Local files go first, so they are removed even if the remote delete below fails.
            // This remote call opens a session of its own, like the other calls in this class.
            DeleteServiceDocumentQueueFiles(serviceDocumentQueue);
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IServiceDocumentQueueService>().Call(
                    x => x.DeleteServiceDocumentQueue(serviceDocumentQueue.EntityId.ToType<Data.Contracts.Entities.IServiceDocumentQueue>()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
         }

        /// <summary>
        /// Removes up to three files, in this order: the PDF, the data file and the document file,
        /// each only if it exists. File.Exists returns false for a null or empty path, so such
        /// paths are skipped. All three deletes share one try, so an IOException or
        /// UnauthorizedAccessException on one file leaves the later files in place. Both exceptions
        /// are swallowed, so the caller's remote delete still follows.
        /// </summary>
        private static void DeleteServiceDocumentQueueFiles(IServiceDocumentQueue serviceDocumentQueue)
        {
            try
            {
                if (System.IO.File.Exists(serviceDocumentQueue.PdfPath))
                {
                    System.IO.File.Delete(serviceDocumentQueue.PdfPath);
                }
                if (System.IO.File.Exists(serviceDocumentQueue.DataFilePath))
                {
                    System.IO.File.Delete(serviceDocumentQueue.DataFilePath);
                }
                if (System.IO.File.Exists(serviceDocumentQueue.FilePath))
                {
                    System.IO.File.Delete(serviceDocumentQueue.FilePath);
                }
            }
            catch (IOException)
            {
                //we ignore that one at this time...could not to delete anyways.
            }
            catch (UnauthorizedAccessException)
            {
                //do nothing for now, weird case if file removed etc for the directory we have access earlier.
            }
        }

        /// <summary>
        /// Cleans up the local files for every queue in the list, then removes all the records in
        /// one remote call that carries the retyped ids. An empty list still makes that call, with
        /// an empty id list.
        /// </summary>
        public void DeleteServiceDocumentQueues(IList<IServiceDocumentQueue> serviceDocumentQueue)
        {
            foreach (var queue in serviceDocumentQueue)
            {
                DeleteServiceDocumentQueueFiles(queue);
            }
            try
            {
                _sessionProcess.OpenSession();
                // The ids are projected and materialised with ToList inside the lambda, so the
                // service receives a concrete list of data-contract identifiers.
                _proxyFactory.CreateProxy<IServiceDocumentQueueService>().Call(
                    x => x.DeleteServiceDocumentQueues(serviceDocumentQueue.Select(z => z.EntityId.ToType<Data.Contracts.Entities.IServiceDocumentQueue>()).ToList()));

            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// expirationDays is passed straight to the service, which applies the cut-off; nothing is
        /// filtered or checked here.
        /// </summary>
        public IList<IServiceDocumentQueue> GetOpenAndRecentlyFinishedServiceDocumentQueues(int expirationDays)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.GetOpenAndRecentlyFinishedServiceDocumentQueues(expirationDays))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IServiceDocumentQueue> GetInprogressServiceDocumentQueues()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.GetInprogressServiceDocumentQueues())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The single entity is translated after Call returns. This method does not check for a
        /// missing record itself.
        /// </summary>
        public IServiceDocumentQueue GetServiceDocumentQueueByDocumentId(string documentId)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.GetServiceDocumentQueueByDocumentId(documentId)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IServiceDocumentQueue> GetServiceDocumentQueuesToTransfer()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.GetServiceDocumentQueuesToTransfer())
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public int GetNotTransferedServiceDocumentQueuesCount(string customerLocationNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.GetNotTransferedServiceDocumentQueuesCount(customerLocationNumber));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// daysOlderThan is forwarded unchanged; the service does the age test.
        /// </summary>
        public IList<IServiceDocumentQueue> GetOldTransferredDocumentQueues(int daysOlderThan)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.GetOldTransferredDocumentQueues(daysOlderThan))
                    .Select(y => y.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceDocumentQueue GetServiceDocumentQueue(Identifier<IServiceDocumentQueue> serviceDocumentQueueId)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Unlike most queries here, ToBusinessEntity is applied inside the lambda given to
                // Call, so the translation runs as part of the call itself.
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.GetServiceDocumentQueue(serviceDocumentQueueId.ToType<Data.Contracts.Entities.IServiceDocumentQueue>()).ToBusinessEntity());
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IServiceDocumentQueue> GetServiceDocumentsByType(string documentType, string customerLocationNumber, string deviceSerialNumber, DateTime? finishDate)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The Select sits inside the lambda but is deferred, so ToBusinessEntity runs when
                // ToList enumerates after Call returns. That is still inside the try, so it
                // happens before CloseSession. A null finishDate is passed on as null.
                return _proxyFactory
                    .CreateProxy<IServiceDocumentQueueService>()
                    .Call(x => x.GetServiceDocumentsByType(documentType, customerLocationNumber, deviceSerialNumber, finishDate).Select(y => y.ToBusinessEntity())).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
