/*
 * Provides the shared machinery of download processes: start checks, local database transactions
 * that span several items, and a web service loop that negotiates batch size on timeouts. Start
 * runs VerifyProcessStart and then the subclass's StartDownloading. BeginTransaction,
 * CommitTransaction and RollbackTransaction share the transactionStarted flag and the total item
 * count, so one transaction stays open across several saves. ProcessWebServiceRequest alternates a
 * web call and a response handler until the handler returns false, the connection is lost or
 * timeouts use up the attempts.
 */
using System;
using System.Diagnostics;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using NHibernate;

namespace DSMSync
{
	/// <summary>
	/// This class represents the base for download processes.
	/// This class is intended to be subclassed and will not work 
	/// if the TServiceContractType and TReturnedType parameters 
	/// are not the correct service/response values.
	/// </summary>
	public abstract class NegotiableDataDownloadBaseProcess<TServiceContractType, TServiceReturnedType> : NegotiableDataSizeProcess<TServiceContractType>
		where TServiceContractType : IServiceContractBase
	{
		#region fields
		private int maxNegotiableAttempts;
		/// <summary>
		/// Number of items saved per local transaction. CommitTransaction takes progress modulo
		/// this value, so it must be nonzero.
		/// </summary>
		private readonly int saveItemInLocalDbTransactionSize;
		/// <summary>
		/// Recorded by the BeginTransaction call that opens a transaction, so that the last,
		/// partial group is committed when progress reaches it.
		/// </summary>
		private int totalNumberOfItemsToProcess;
		private ITransactionProcess transactionProcess;
		private bool transactionStarted;
		#endregion
		#region properties

		protected abstract bool ManageUpdatedDatabaseFlag { get; }
		#endregion

		protected abstract void StartDownloading(int count);

		#region constructor
		protected NegotiableDataDownloadBaseProcess(
			int startBatchSize, 
			int maxNegotiationAttempts, 
			int saveItemInLocalDbTransactionSize, 
			ServiceLifeStyle serviceLifeStyle = ServiceLifeStyle.Reuse) 
				: base(
						startBatchSize, 
						maxNegotiationAttempts, 
						serviceLifeStyle)
		{
			this.saveItemInLocalDbTransactionSize = saveItemInLocalDbTransactionSize;
		}
		#endregion
		#region protected properties

		protected override string AvailableItemsTranslationKey
		{
			get
			{
				return "SYNC_AVAILABLEFORDOWNLOAD";
			}
		}

		protected override string PerformedOperationTranslationKey
		{
			get
			{
				return "SYNC_DOWNLOADED";
			}
		}

		protected override string PerformingOperationTranslationKey
		{
			get
			{
				return "SYNC_DOWNLOADING";
			}
		}

		protected override string ProcessTypeTranslationKey
		{
			get
			{
				return "SYNC_DOWNLOAD";
			}
		}
		#endregion

		#region protected fields
		/// <summary>
		/// Type name taken from SyncProcessType, used as the data tracking key and in log messages.
		/// </summary>
		protected string DataTypeName
		{
			get
			{
				return SyncProcessType.ToString();
			}
		}
		#endregion
		#region public methods
		public override void Start(int count)
		{
			if (!VerifyProcessStart(count))
			{
				return;
			}
			StartDownloading(count);
		}
		#endregion

		#region protected methods

		protected bool VerifyProcessStart(int count)
		{
			// The flag is cleared before the count check, so a start with nothing to process
			// leaves UpdatedDatabase false. It is set only once the process really starts.
			if (ManageUpdatedDatabaseFlag)
			{
				UpdatedDatabase = false;
			}
			
			if (VerifyCountOnStart)
			{
				if (count == 0)
				{
					RaiseNoDataToProcess();
					return false;
				}
			}
			if (ManageUpdatedDatabaseFlag)
			{
				UpdatedDatabase = true;
			}
			// Passes the count only when counts are verified and otherwise null; for example,
			// VerifyCountOnStart false with count 40 raises OnStart with null.
			RaiseOnStart(VerifyCountOnStart && count != 0 ? count : null);
			return true;

		}

		protected void BeginTransaction(int totalNumberOfItemsToProcess)
		{
			if (transactionProcess == null)
			{
				transactionProcess = Proxy.Current.Get<ITransactionProcess>();
			}

			// While a transaction is still open, later calls return here, so items keep joining it
			// until CommitTransaction actually commits.
			if (transactionStarted)
			{
				return;
			}
			transactionStarted = true;
			this.totalNumberOfItemsToProcess = totalNumberOfItemsToProcess;
			transactionProcess.BeginTransaction();
		}

		protected void CommitTransaction(int progress)
		{
			if (!transactionStarted || transactionProcess == null)
			{
				throw new InvalidOperationException("Transaction must be started before commiting it");
			}

			// Commits on each full group or at the total; for example, size 100 and total 250
			// commit at progress 100, 200 and 250. Any other call leaves the transaction open.
			if (progress % saveItemInLocalDbTransactionSize == 0 || progress == totalNumberOfItemsToProcess)
			{
				transactionProcess.Commit();
				transactionStarted = false;
			}
		}

		protected void RollbackTransaction()
		{
			if (!transactionStarted || transactionProcess == null)
			{
				throw new InvalidOperationException("Transaction must be started before commiting it");
			}

			try
			{
				transactionProcess.Rollback();
			}
			catch (TransactionException e)
			{
				if (Logger.IsErrorEnabled)
				{
					Logger.Error("An error has occured during transaction rollback", e);
				}
			}
			finally
			{
				transactionStarted = false;
			}
		}

		protected void ProcessWebServiceRequest(Func<int, TServiceReturnedType> webServiceOperation, Func<TServiceReturnedType, bool> processReceivedData)
		{
			ResetBatchSize();
			int negotiationAttemptsUsed = 0;
			bool? previousRequestSucceeded = null;
			bool repeatOperation = true;
			TimeSpan operationDuration = new TimeSpan(0);
			Stopwatch watch = new Stopwatch();
			while (repeatOperation)
			{
				if (ServiceAccess.ConnectionLost)
				{
					break;
				}
				try
				{
					int newBatchSize = DetermineBatchSize(previousRequestSucceeded, MaxNegotiationAttempts - negotiationAttemptsUsed, negotiationAttemptsUsed, operationDuration);
					watch.Restart();
					TServiceReturnedType serviceResponse = webServiceOperation(newBatchSize);
					watch.Stop();
					operationDuration = watch.Elapsed;
					previousRequestSucceeded = true;
					// A success earns back one spent attempt, so only a run of timeouts reaches
					// the limit.
					if (negotiationAttemptsUsed > 0)
					{
						negotiationAttemptsUsed--;
					}
					repeatOperation = processReceivedData(serviceResponse);
				}
				catch (TimeoutException ex)
				{
					previousRequestSucceeded = false;
					negotiationAttemptsUsed++;
					if (Logger.IsWarnEnabled)
					{
						Logger.Warn(string.Format("Data download operation has timedout #{0} time for a batch size {1}; {2} negotiation attempt(s) left", negotiationAttemptsUsed, BatchSize, MaxNegotiationAttempts - negotiationAttemptsUsed), ex);
					}
					// Rethrows once the used count exceeds the maximum; for example, with
					// MaxNegotiationAttempts of 2, three timeouts in a row. Other exceptions leave
					// the loop at once.
					if (negotiationAttemptsUsed > MaxNegotiationAttempts)
					{
						throw;
					}
				}
			}
		}
		#endregion
	}
}
