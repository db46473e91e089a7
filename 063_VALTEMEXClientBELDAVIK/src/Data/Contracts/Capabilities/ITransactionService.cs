using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Exposes methods that manage transactions.
    /// </summary>
    internal interface ITransactionService
    {
        /// <summary>
        /// Begins a transaction if one has not already begun.
        /// </summary>
        /// <param name="objectId">
        /// The object id of the caller used to acquire transaction lock.
        /// </param>
        void BeginTransaction(Guid objectId);

        /// <summary>
        /// Commits the transaction.
        /// </summary>
        /// <param name="objectId">
        /// The object id of the caller used to acquire transaction lock.
        /// </param>
        void Commit(Guid objectId);

        /// <summary>
        /// Rolls back the transaction.
        /// </summary>
        /// <param name="objectId">
        /// The object id of the caller used to acquire transaction lock.
        /// </param>
        void Rollback(Guid objectId);

        /// <summary>
        /// Closes the transaction.
        /// </summary>
        /// <param name="objectId">
        /// The object id of the caller used to free transaction lock.
        /// </param>
        void Close(Guid objectId);
    }
}
