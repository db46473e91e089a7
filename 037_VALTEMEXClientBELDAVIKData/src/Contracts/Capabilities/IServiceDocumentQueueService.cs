/*
 * Declares the queue of service documents: saving entries, reading them by state, age, customer
 * location or document id, counting untransferred ones and deleting one or many.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with ServiceDocumentQueue entity
	/// </summary>
	public interface IServiceDocumentQueueService
	{
		/// <summary>
		/// Returns a queue entry, so callers should use the returned object after saving.
		/// </summary>
		IServiceDocumentQueue SaveServiceDocumentQueue(IServiceDocumentQueue serviceDocumentQueue);

		IList<IServiceDocumentQueue> GetAllServiceDocumentQueues();

		void DeleteServiceDocumentQueue(Identifier<IServiceDocumentQueue> fileId);
        /// <summary>
        /// Batch form of the single delete above, taking a list of identifiers.
        /// </summary>
        void DeleteServiceDocumentQueues(IList<Identifier<IServiceDocumentQueue>> fileIds);

		/// <summary>
		/// The int sets how many days finished entries still count as recent.
		/// </summary>
		IList<IServiceDocumentQueue> GetOpenAndRecentlyFinishedServiceDocumentQueues(int expirationDays);

        IList<IServiceDocumentQueue> GetInprogressServiceDocumentQueues();

        IList<IServiceDocumentQueue> GetServiceDocumentQueuesToTransfer();

        /// <summary>
        /// Returns only a count, scoped to one customer location number.
        /// </summary>
        int GetNotTransferedServiceDocumentQueuesCount(string customerLocationNumber);

        /// <summary>
        /// The int gives the age threshold in days for transferred entries.
        /// </summary>
        IList<IServiceDocumentQueue> GetOldTransferredDocumentQueues(int daysOlderThan);

        IServiceDocumentQueue GetServiceDocumentQueue(Identifier<IServiceDocumentQueue> fileId);
        /// <summary>
        /// Looks up by the document id string instead of the queue identifier.
        /// </summary>
        IServiceDocumentQueue GetServiceDocumentQueueByDocumentId(string documentId);

        /// <summary>
        /// The finish date is nullable, so callers can pass null when they have no date to filter
        /// by.
        /// </summary>
        IList<IServiceDocumentQueue> GetServiceDocumentsByType(string documentType, string customerLocationNumber, string deviceSerialNumber, DateTime? finishDate);
	}
}
