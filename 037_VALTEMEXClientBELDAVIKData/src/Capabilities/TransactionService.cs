/*
 * Passes begin, commit, rollback and close calls straight to the injected transaction manager,
 * forwarding each objectId unchanged and adding no logic of its own.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
  class TransactionService : ITransactionService
  {
    #region Private Fields

    /// <summary>
    /// Every method delegates to this manager, so the ordering and validity rules for calls are
    /// whatever the manager enforces.
    /// </summary>
    readonly ITransactionManager _transactionManager;

    #endregion

    #region Constructor

    public TransactionService(ITransactionManager transactionManager)
    {
      _transactionManager = transactionManager;
    }

    #endregion

    #region Methods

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

    #endregion 
  }
}
