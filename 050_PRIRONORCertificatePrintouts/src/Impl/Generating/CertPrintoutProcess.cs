/*
 * Runs one printout generation for a fixed set of inputs through a bridge broker, and owns both
 * the broker and the output stream. Generate logs the start and end around TryGenerate, which
 * calls the broker. When that call fails with a RemotingException, TryGenerate reinstalls the
 * broker and tries again. Dispose releases the broker and the stream, then raises Disposed so the
 * creator can detach.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Impl.Logging;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.Impl.Generating
{
    public class CertPrintoutProcess : ICertPrintoutProcess
	{
		private IBridgeBroker _bridgeBroker;

		private readonly CertificateStore _storageType;
		private readonly string _dataPath;
		private readonly IDictionary<string, object> _additionalData;
		private readonly string _lang;
		private readonly System.IO.Stream _outputStream;
		private readonly INamedLogger _logger;
		private readonly string _certificateCode;
        private readonly string _culture;

		public event EventHandler Disposed;

        public CertPrintoutProcess(IBridgeBroker bridgeBroker, CertificateStore storageType, string dataPath,
            IDictionary<string, object> additionalData, string lang, string certificateCode, System.IO.Stream outputStream,
		    string culture, INamedLogger logger)
		{
			// Empty strings count as missing here: dataPath, lang and certificateCode throw
			// ArgumentNullException for "" as well as for null. additionalData and culture are
			// stored even when null.
			_bridgeBroker = bridgeBroker ?? throw new ArgumentNullException("bridgeBroker");
			this._storageType = storageType;
			if(string.IsNullOrEmpty(dataPath)) throw new ArgumentNullException("dataPath");
			this._dataPath = dataPath;
			this._additionalData = additionalData;
			if(string.IsNullOrEmpty(lang)) throw new ArgumentNullException("lang");
			this._lang = lang;
			_outputStream = outputStream ?? throw new ArgumentNullException("outputStream");
			this._logger = logger ?? throw new ArgumentNullException("logger");
            this._culture = culture;
            if(string.IsNullOrEmpty(certificateCode)) throw new ArgumentNullException("certificateCode");
			_certificateCode = certificateCode;
		}

		public async Task<CertificatePrintoutGenerationResult> Generate(IContractPrintoutUserIdentity userIdentity,
			CancellationToken cancellationToken)
        {
            try
            {
                _logger.Info($"Starting printout generation for data in {_dataPath} in lang {_lang} for user {userIdentity}");

                return await TryGenerate(userIdentity, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                _logger.Info($"Printout generation for data in {_dataPath} in lang {_lang} for user {userIdentity} finished");
            }
		}

        /// <summary>
        /// Returns the dictionary for the Logger::Init(...) call.
        /// </summary>
        /// <param name="additionalData"></param>
        /// <returns></returns>
        public static IDictionary<string, object> GetLoggingProperties(IDictionary<string, object> additionalData)
        {
            object correlationId = null;
            // A null additionalData skips the lookup. A missing or null "X-Correlation-Id" falls
            // back to a fresh GUID string, so each call without an id yields a different one; for
            // example, two reinstalls during retries log under two new ids.
            additionalData?.TryGetValue("X-Correlation-Id", out correlationId);

            if (correlationId == null)
                correlationId = Guid.NewGuid().ToString();

            return new Dictionary<string, object>
            {
                { "CorrelationId", correlationId }
            };
        }

        private async Task<CertificatePrintoutGenerationResult> TryGenerate(IContractPrintoutUserIdentity userIdentity,
			CancellationToken cancellationToken, int tries = 3)
		{
			try
            {
				return await _bridgeBroker.GeneratePrintout(_storageType, _dataPath, _outputStream, _certificateCode, _lang, _additionalData, userIdentity, _culture, cancellationToken).ConfigureAwait(false);
			}
			catch (RemotingException e)
			{
				_logger.Warn($"CertPrintoutProcess :: Error while generating printout", e);
                // tries starts at 3 and is decremented before the check. Trace: failures leave 2,
                // 1 and 0, each of which retries, and the fourth failure leaves -1 and rethrows.
                // That makes four broker calls in all.
                if (--tries >= 0)
				{
				    // The broker is reinstalled before each retry, with logging properties rebuilt
				    // from the stored additional data, then the next attempt recurses with the
				    // reduced count.
				    _bridgeBroker.Reinstall(GetLoggingProperties(this._additionalData));
					return await TryGenerate(userIdentity, cancellationToken, tries).ConfigureAwait(false);
				}
				throw;
			}

			// Not reached: every path above either returns a result or throws after the last
			// attempt has also failed with a RemotingException.
			return null;
		}

		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Nulling the field makes a repeated Dispose skip the broker.
				_bridgeBroker?.Dispose();
				_bridgeBroker = null;
                this._outputStream.Dispose();
                Disposed?.Invoke(this, EventArgs.Empty);
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
