/*
 * Transaction control in which begin, commit, rollback and close each take a Guid objectId that
 * identifies the transaction.
 */
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface ITransactionService
    {
        void BeginTransaction(Guid objectId);
        void Commit(Guid objectId);
        void Rollback(Guid objectId);
        void Close(Guid objectId);
    }
}
