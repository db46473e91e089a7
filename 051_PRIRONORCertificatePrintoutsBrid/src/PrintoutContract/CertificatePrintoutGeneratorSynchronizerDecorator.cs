/*
 * Wraps another printout generator so that it works on in-memory copies of the request's streams.
 * The input is copied into a memory buffer, and the wrapped generator runs synchronously against
 * the buffers. Any buffered output is then written to the caller's stream, and the request's
 * original streams are put back once the call ends, whether it succeeded or failed.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Contract;

namespace PRIRONOR.CertificatePrintouts.Bridge.V2.PrintoutContract
{
	public class CertificatePrintoutGeneratorSynchronizerDecorator : ICertificatePrintoutGenerator
	{
		private readonly IContainerProxy _containerProxy;
		private readonly ICertificatePrintoutGenerator _decoratedPrintoutGenerator;

		public CertificatePrintoutGeneratorSynchronizerDecorator(IContainerProxy containerProxy, ICertificatePrintoutGenerator decoratedPrintoutGenerator)
		{
			_containerProxy = containerProxy;
			_decoratedPrintoutGenerator = decoratedPrintoutGenerator;
		}

		#region Implementation of ICertificatePrintoutGenerator

		/// <summary>
		/// Blocks on the async path, which itself completes synchronously, so both entry points
		/// share the same buffering and restore logic.
		/// </summary>
		public PrintoutGenerateResult GeneratePrintout(PrintoutGenerateRequest request) =>
			GeneratePrintoutAsync(request, CancellationToken.None).GetAwaiter().GetResult();

		public async Task<PrintoutGenerateResult> GeneratePrintoutAsync(PrintoutGenerateRequest request, CancellationToken cancellationToken)
		{
			// create copy of streams so that async ops will be concurrently usable because they do not depend on source.Position.
			var inputStream = request.CertificateDataStream;
			var memInputStream = inputStream == null ? null : new MemoryStream();
			if (memInputStream != null)
			{
				// Copies from the input's current position to its end, then rewinds both streams
				// to zero, so the source stream must be seekable. A null input gets no buffer and
				// is passed through as null.
				inputStream.CopyTo(memInputStream);
				inputStream.Position = memInputStream.Position = 0;
			}
			var outputStream = request.OutputStream;
			var memOutputStream = outputStream == null ? null : new MemoryStream();
			try
			{
				// replace original streams
				request.CertificateDataStream = memInputStream ?? inputStream;
				request.OutputStream = memOutputStream ?? outputStream;

				// pass to decorated sync gen
				return await Task.FromResult(_decoratedPrintoutGenerator.GeneratePrintout(request));
			}
			finally
			{
				// make sure we pour all memory output to the source
				if (memOutputStream != null)
				{
					// This runs in finally, so whatever was buffered reaches the caller's stream
					// even when the wrapped generator threw. WriteTo copies the whole buffer
					// regardless of its position.
					memOutputStream.WriteTo(outputStream);
					memOutputStream.Flush();
					outputStream.Flush();
				}
				// cleanup streams
				memInputStream?.Dispose();
				// Putting the original streams back leaves the request as the caller built it.
				request.CertificateDataStream = inputStream;
				memOutputStream?.Dispose();
				request.OutputStream = outputStream;
			}
		}

		#endregion
    }
}
