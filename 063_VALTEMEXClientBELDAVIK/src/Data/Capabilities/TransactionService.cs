/*
 * Passes begin, commit, rollback and close requests straight to the injected transaction manager,
 * keyed by a Guid the caller chooses. The same Guid has to be used across all the calls for one
 * transaction.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Data.Core;
using System.Transactions;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class TransactionService : ITransactionService
    {
        private readonly ITransactionManager _transactionManager;

        public TransactionService(ITransactionManager transactionManager)
        {
            _transactionManager = transactionManager;
        }

        /// <summary>
        /// Adds no checks, so the order and validity of calls for an objectId are left to the
        /// transaction manager.
        /// </summary>
        public void BeginTransaction(Guid objectId)
        {
            _transactionManager.BeginTransaction(objectId);
        }

        public void Commit(Guid objectId)
        {
            _transactionManager.Commit(objectId);
        }

        public void Rollback(Guid objectId)
        {
            _transactionManager.Rollback(objectId);
        }

        public void Close(Guid objectId)
        {
            _transactionManager.Close(objectId);
        }
    }
}
