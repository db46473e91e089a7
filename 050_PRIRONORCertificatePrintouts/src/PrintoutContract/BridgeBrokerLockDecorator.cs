/*
 * Wraps another broker in a reader-writer lock: many GeneratePrintout calls may run at once, while
 * Initialize, Reinstall and Dispose each wait for running calls to leave and then get exclusive
 * access. Reinstall requests that queue up behind one lock hold are collapsed into a single
 * reinstall by comparing an installation id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Impl;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.PrintoutContract
{
    public class BridgeBrokerLockDecorator: IBridgeBroker
    {
        private readonly IBridgeBroker _decoratedBridgeBroker;
        private volatile bool _disposed;

        public BridgeBrokerLockDecorator(IBridgeBroker decoratedBridgeBroker) =>
            _decoratedBridgeBroker = decoratedBridgeBroker ?? throw new ArgumentNullException(nameof(decoratedBridgeBroker));

        public PrintoutPackageInfo PrintoutPackageInfo => _decoratedBridgeBroker.PrintoutPackageInfo;

        /// <summary>
        /// With NoRecursion, a thread that already holds this lock and tries to enter it again gets
        /// LockRecursionException.
        /// </summary>
        protected ReaderWriterLockSlim Lock { get; } = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

        public Task<CertificatePrintoutGenerationResult> GeneratePrintout(
            MetaInfo.CertificateStore storageType,
            string dataPath,
            Stream pdfStream,
            string certificate,
            string language,
            IDictionary<string, object> additionalData,
            IContractPrintoutUserIdentity userIdentity,
            string culture,
            CancellationToken cancellationToken)
        {
            Lock.EnterReadLock();
            try
            {
                // The read lock covers only the synchronous part of the call. It is released as
                // soon as the task is returned, not when the task completes.
                return _decoratedBridgeBroker.GeneratePrintout(
                    storageType,
                    dataPath,
                    pdfStream,
                    certificate,
                    language,
                    additionalData,
                    userIdentity,
                    culture,
                    cancellationToken);
            }
            finally
            {
                Lock.ExitReadLock();
            }
        }

        public void Initialize(IDictionary<string, object> loggingProps)
        {
            Lock.EnterWriteLock();
            try
            {
                _decoratedBridgeBroker.Initialize(loggingProps);
            }
            finally
            {
                Lock.ExitWriteLock();
            }
        }

        protected Guid InstallationId { get; set; }

        public void Reinstall(IDictionary<string, object> loggingProps)
        {
            // Read before waiting for the lock. If two threads both read id A, the first
            // reinstalls and sets B, and the second then sees that A differs from B and skips its
            // own reinstall.
            var id = InstallationId;
            Lock.EnterWriteLock();
            try
            {
                if (id == InstallationId)
                {
                    _decoratedBridgeBroker.Reinstall(loggingProps);
                    InstallationId = Guid.NewGuid();
                }
            }
            finally
            {
                Lock.ExitWriteLock();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This check is made outside the lock. The lock itself is disposed after the inner
            // broker, so any later call on this decorator fails when it tries to take the lock.
            if (_disposed)
                return;

            Lock.EnterWriteLock();
            try
            {
                _decoratedBridgeBroker.Dispose();
            }
            finally
            {
                Lock.ExitWriteLock();
            }
            Lock.Dispose();
            _disposed = true;
        }

        ~BridgeBrokerLockDecorator()
        {
            Dispose(false);
        }
    }
}
