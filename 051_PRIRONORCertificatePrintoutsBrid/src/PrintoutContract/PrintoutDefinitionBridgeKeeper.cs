/*
 * Runs one printout generation for a data file on disk. It can switch the thread culture first,
 * then resolves a generator from the container and hands it the file as input and the caller's
 * stream as output. Only the generator's additional data is returned. The culture, the generator
 * and the file handle are restored or released before returning, on success and on failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Castle.Core.Logging;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Contract;
using PRIRONOR.CertificatePrintouts.Facade.V2;

namespace PRIRONOR.CertificatePrintouts.Bridge.V2.PrintoutContract
{
	public class PrintoutDefinitionBridgeKeeper : IPrintoutDefinitionBridgeKeeper
	{
		private readonly IContainerProxy _containerProxy;
		private readonly ILogger _logger;

		public PrintoutDefinitionBridgeKeeper(IContainerProxy containerProxy, ILogger logger)
		{
			_containerProxy = containerProxy;
			_logger = logger;
		}

		public CertificatePrintoutGenerationResult Generate(string dataPath, string certificateCode, string lang, Stream outputStream, IDictionary<string, object> additionalData, string culture = null)
		{
			// Both cultures are saved before any change so the finally block can restore them.
			// They are restored even when no culture was given and nothing changed.
			var savedCurrentCulture = Thread.CurrentThread.CurrentCulture;
			var savedCurrentUICulture = Thread.CurrentThread.CurrentUICulture;

			// The generator is resolved before the try, so a failed resolve skips the release and
			// the culture restore. At that point nothing has been changed yet.
			var generator = _containerProxy.Resolve<ICertificatePrintoutGenerator>();
			try
			{ 
				_logger.Info($"PrintoutDefinitionBridgeKeeper V2 :: Printout generation start.");

				if (!string.IsNullOrEmpty(culture))
				{
					_logger.Debug($"PrintoutDefinitionBridgeKeeper V2 ::  Setting printout culture to {culture}");
					// An unknown culture name makes the CultureInfo constructor throw. That
					// exception passes through the catch below, and the saved cultures are still
					// restored.
					var culturePrintouts = new CultureInfo(culture);
					Thread.CurrentThread.CurrentCulture = culturePrintouts;
					Thread.CurrentThread.CurrentUICulture = culturePrintouts;
				}

				var result = new CertificatePrintoutGenerationResult();
					// The data file is opened read-only and closed before the result is returned.
					// A missing file throws here.
					using (var dataStream = new FileStream(dataPath, FileMode.Open, FileAccess.Read))
					{
						var response = generator.GeneratePrintoutAsync(new PrintoutGenerateRequest
						{
							CertificateCode = certificateCode,
							PrintoutLanguageIso = lang,
							CertificateDataStream = dataStream,
							OutputStream = outputStream,
							AdditionalData = additionalData
						}, CancellationToken.None).GetAwaiter().GetResult();

						// Only the additional data is carried back, and a null response yields
						// null.
						result.AdditionalData = response?.AdditionalData;
					}


				_logger.Info($"PrintoutDefinitionBridgeKeeper V2 :: Printout generation finished.");

				return result;
			}
			catch (Exception e)
			{
				// The exception goes to the handler with the logger, then is rethrown unchanged.
				ExceptionHandler.Handle(e, _logger);
				throw;
			}
			finally
			{ 
				// The generator is handed back to the container because it is resolved as a
				// transient instance.
				_containerProxy.Release(generator);
				Thread.CurrentThread.CurrentCulture = savedCurrentCulture;
				Thread.CurrentThread.CurrentUICulture = savedCurrentUICulture;
			}
		}
	}
}
