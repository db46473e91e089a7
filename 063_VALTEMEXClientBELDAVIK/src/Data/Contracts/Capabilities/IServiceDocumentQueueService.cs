/*
 * Declares the service document queue store: save, and fetch by id or by document id. Listings
 * cover all entries, in-progress ones, ones to transfer, open and recently finished ones, and old
 * transferred ones. It also counts untransferred entries per customer location, filters by type,
 * and deletes one entry or many.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IServiceDocumentQueueService
    {
        IServiceDocumentQueue SaveServiceDocumentQueue(IServiceDocumentQueue serviceDocumentQueue);

        IList<IServiceDocumentQueue> GetAllServiceDocumentQueues();

        void DeleteServiceDocumentQueue(Identifier<IServiceDocumentQueue> fileId);

        void DeleteServiceDocumentQueues(IList<Identifier<IServiceDocumentQueue>> fileIds);

        /// <summary>
        /// expirationDays sets the day window for the recently finished part of the result.
        /// </summary>
        IList<IServiceDocumentQueue> GetOpenAndRecentlyFinishedServiceDocumentQueues(int expirationDays);

        IList<IServiceDocumentQueue> GetInprogressServiceDocumentQueues();

        IList<IServiceDocumentQueue> GetServiceDocumentQueuesToTransfer();

        int GetNotTransferedServiceDocumentQueuesCount(string customerLocationNumber);

        IList<IServiceDocumentQueue> GetOldTransferredDocumentQueues(int daysOlderThan);

        IServiceDocumentQueue GetServiceDocumentQueue(Identifier<IServiceDocumentQueue> fileId);

        IServiceDocumentQueue GetServiceDocumentQueueByDocumentId(string documentId);

        /// <summary>
        /// finishDate is nullable, and the signature leaves to the implementation how null narrows
        /// the filter.
        /// </summary>
        IList<IServiceDocumentQueue> GetServiceDocumentsByType(string documentType, string customerLocationNumber, string deviceSerialNumber, DateTime? finishDate);
    }
}
