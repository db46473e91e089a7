/*
 * Declares service document queue operations: creation, saving, single and bulk deletion, and
 * queries by id, document id, progress, transfer state, age and document type. Two queries take a
 * day count, used either as an expiration window for finished entries or as a minimum age for
 * transferred ones.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IServiceDocumentQueueProcess
    {
        IServiceDocumentQueue InitializeServiceDocumentQueue();
        IServiceDocumentQueue SaveServiceDocumentQueue(IServiceDocumentQueue serviceDocumentQueue);
        IList<IServiceDocumentQueue> GetAllServiceDocumentQueues();
        void DeleteServiceDocumentQueues(IList<IServiceDocumentQueue> serviceDocumentQueues);

        /// <summary>
        /// Deletion is overloaded to accept either the entity or only its typed identifier.
        /// </summary>
        void DeleteServiceDocumentQueue(IServiceDocumentQueue serviceDocumentQueue);
        void DeleteServiceDocumentQueue(Identifier<IServiceDocumentQueue> fileId);
        
        IList<IServiceDocumentQueue> GetOpenAndRecentlyFinishedServiceDocumentQueues(int expirationDays);
        IList<IServiceDocumentQueue> GetInprogressServiceDocumentQueues();
        IServiceDocumentQueue GetServiceDocumentQueueByDocumentId(string documentId);
        IList<IServiceDocumentQueue> GetServiceDocumentQueuesToTransfer();
        /// <summary>
        /// Returns a count rather than the entries, scoped to one customer location number.
        /// </summary>
        int GetNotTransferedServiceDocumentQueuesCount(string customerLocationNumber);
        IList<IServiceDocumentQueue> GetOldTransferredDocumentQueues(int daysOlderThan);
        IServiceDocumentQueue GetServiceDocumentQueue(Identifier<IServiceDocumentQueue> serviceDocumentQueueId);

        IList<IServiceDocumentQueue> GetServiceDocumentsByType(string documentType, string customerLocationNumber,
            string deviceSerialNumber,
            DateTime? finishDate);
    }
}
