/*
 * Builds CertPrintoutProcess instances from three kinds of requests. Each public entry point
 * validates its request and locates a printout package in one of three ways: by certificate type
 * and the data file's model version, by printout info, or by an explicit package id. It then picks
 * the manifest's certificate entry and hands over to CreateProcess. CreateProcess checks the
 * language, gets an initialized broker from the bridge handler and builds the process with the
 * package's certificate store. Each process detaches the manager's handler from itself when
 * disposed.
 */
using System;
using System.IO;
using System.Linq;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.CertificatePrintouts.Impl.Logging;
using PRIRONOR.CertificatePrintouts.Exceptions;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.MetaInfo.Exceptions;
using PRIRONOR.ValueMap.EnumConverting;
using Serilog.Context;

namespace PRIRONOR.CertificatePrintouts.Impl.Generating
{
    public class CertPrintoutProcessManager : ICertPrintoutProcessManager
	{
		private readonly ICertPrintoutDefinitionProvider _certPrintoutDefinitionProvider;
		private readonly ICertificateMetadataReader _certificateReader;
		private readonly IEnumConverter<CertificateLanguage> _languageConverter;
		private readonly INamedLogger _logger;

		private readonly IPrintoutBridgeHandler _printoutBridgeHandler;

		public CertPrintoutProcessManager(ICertPrintoutDefinitionProvider certPrintoutDefinitionProvider,
			ICertificateMetadataReader certificateReader, IEnumConverter<CertificateLanguage> languageConverter,
			INamedLogger logger, IPrintoutBridgeHandler printoutBridgeHandler)
		{
			this._certPrintoutDefinitionProvider = certPrintoutDefinitionProvider;
			this._certificateReader = certificateReader;
			this._languageConverter = languageConverter;
			this._logger = logger;
			this._printoutBridgeHandler = printoutBridgeHandler;
		}

		/// <summary>
		/// Checks run in this order: null request, empty certificate type, empty data path, null
		/// output stream, then a stream that cannot be written. Every one of them names "request"
		/// as the parameter.
		/// </summary>
		public ICertPrintoutProcess CreateCertPrintoutProcess(CreateCertPrintoutProcessRequest request)
		{
			if(request == null)
			{
				throw new ArgumentNullException("request");
			}
			if(string.IsNullOrEmpty(request.CertificateType))
			{
				throw new ArgumentNullException("request",ErrorMessages.CreatePrintoutCertificateTypeNull);
			}
			if(string.IsNullOrEmpty(request.DataPath))
			{
				throw new ArgumentNullException("request",ErrorMessages.CreatePrintoutDataPathNull);
			}
			if(request.OutputStream == null)
			{
				throw new ArgumentNullException("request", ErrorMessages.CreatePrintoutOutputNull);
			}
			if(!request.OutputStream.CanWrite)
			{
				throw new ArgumentException(ErrorMessages.CreatePrintoutOutputNotWritable, "request");
			}

			var dataVersion = SignificantVersion.Empty;
            // The data file is opened only to read the model version, and the format is chosen
            // from its path. A version string that SignificantVersion.TryParse rejects ends in
            // InvalidDataXmlException. The stream is closed before the package search begins.
            using (var dataStream = File.OpenRead(request.DataPath))
            {
	            var format = _certificateReader.GetCertificateDataFormat(request.DataPath);
                if (!SignificantVersion.TryParse(_certificateReader.TryReadModelVersion(dataStream, format), out dataVersion))
                {
                    throw new InvalidDataXmlException();
				}
			}

            //let's assume the model version matches the contract version (!)
            var pkgInfo = _certPrintoutDefinitionProvider.FindPrintoutByModel(request.CertificateType, dataVersion);
            // The request's certificate type is also the code looked up among the package
            // manifest's certificates.
            var certificateInfo = GetCertificateInfo(pkgInfo, request.CertificateType);
			return CreateProcess(pkgInfo, certificateInfo,
				request.Language, request.DataPath, request.AdditionalData,
                request.OutputStream, request.CultureName);
		}

        /// <summary>It finds CertificateInfo based on a packageInfo and a certificateCode provided</summary>
        /// <param name="packageInfo">Printout definition for which a certificate is found</param>
        /// <param name="certificateCode">Certificate Code to search for</param>
        /// <returns>First CertificateInfo with the given certificateCode from the printout definition</returns>
        private static MetaInfo.Manifest.CertificateInfo GetCertificateInfo(PrintoutPackageInfo packageInfo, string certificateCode)
        {
            // FirstOrDefault takes the first entry whose Code equals certificateCode by ordinal
            // string equality, so later duplicates are ignored. When no entry matches, the
            // InvalidOperationException names the printout and its version.
            var certificateInfo = packageInfo.Manifest.Certificates.FirstOrDefault(x => x.Code == certificateCode);
            if (certificateInfo == null)
                throw new InvalidOperationException($"Unable to find data for certificate {certificateCode} in printout {packageInfo.Manifest.PrintoutName} v.{packageInfo.Manifest.PrintoutVersion}");

            return certificateInfo;
        }

		/// <summary>
		/// This overload has no certificate type check, because the type comes from
		/// request.CertificatePrintoutInfo. The data file is not opened here, so its model version
		/// plays no part in the search.
		/// </summary>
		public ICertPrintoutProcess CreateCertPrintoutProcess(CreateCertPrintoutProcessForInfoRequest request)
		{
			if(request == null)
			{
				throw new ArgumentNullException("request");
			}
			if(string.IsNullOrEmpty(request.DataPath))
			{
				throw new ArgumentNullException("request",ErrorMessages.CreatePrintoutDataPathNull);
			}
			if(request.OutputStream == null)
			{
				throw new ArgumentNullException("request", ErrorMessages.CreatePrintoutOutputNull);
			}
			if(!request.OutputStream.CanWrite)
			{
				throw new ArgumentException(ErrorMessages.CreatePrintoutOutputNotWritable, "request");
			}

			var pkgInfo = _certPrintoutDefinitionProvider.FindPrintoutByInfo(request.CertificatePrintoutInfo);
            var certificateInfo = GetCertificateInfo(pkgInfo, request.CertificatePrintoutInfo.CertificateType);

			return CreateProcess(pkgInfo, certificateInfo, request.Language, request.DataPath,
                request.AdditionalData, request.OutputStream, request.CultureName);
		}

		public ICertPrintoutProcess CreateCertPrintoutProcess(PrintoutPackageId packageId,
			CreateCertPrintoutProcessRequest request)
		{
			// An empty package id is rejected as if it were a null argument.
			if(packageId == PrintoutPackageId.Empty)
			{
				throw new ArgumentNullException("packageId");
			}
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}
			if(string.IsNullOrEmpty(request.CertificateType))
			{
				throw new ArgumentNullException("request",ErrorMessages.CreatePrintoutCertificateTypeNull);
			}
			if(string.IsNullOrEmpty(request.DataPath))
			{
				throw new ArgumentNullException("request",ErrorMessages.CreatePrintoutDataPathNull);
			}
			if(request.OutputStream == null)
			{
				throw new ArgumentNullException("request", ErrorMessages.CreatePrintoutOutputNull);
			}
			if(!request.OutputStream.CanWrite)
			{
				throw new ArgumentException(ErrorMessages.CreatePrintoutOutputNotWritable, "request");
			}

			var pkgInfo = _certPrintoutDefinitionProvider.TryFindPrintoutByVersion(packageId);

			// A package that is not found surfaces here as null, and it is reported with the
			// requested printout name and version.
			if(pkgInfo == null)
			{
				throw new MissingPrintoutVersionException(packageId.PrintoutName, packageId.Version);
			}


            var certificateInfo = GetCertificateInfo(pkgInfo, request.CertificateType);

			return CreateProcess(pkgInfo, certificateInfo, request.Language, request.DataPath,
                request.AdditionalData, request.OutputStream, request.CultureName);
		}

		private ICertPrintoutProcess CreateProcess(PrintoutPackageInfo pkgInfo,
            MetaInfo.Manifest.CertificateInfo certificateInfo,
		    CertificateLanguage language, string dataPath, System.Collections.Generic.IDictionary<string, object> additionalData,
			System.IO.Stream outputStream, string culture)
		{
			string langVal = _languageConverter.ConvertToString(language);
            // All is also true for an empty list, so a certificate entry that declares no
            // languages rejects every language. The exception carries the converted string form of
            // the language.
            if(certificateInfo.Languages.All(lang => lang != language))
			{
				throw new PrintoutLanguageNotSupportedException(pkgInfo.Manifest.PrintoutName, certificateInfo.Code,
					pkgInfo.Manifest.PrintoutVersion, langVal);
			}

		    // The broker is obtained before the process is built. Its logging properties come from
		    // the caller's additionalData, which may be null. The process itself gets a new empty
		    // dictionary in place of null, so the broker always receives a dictionary.
		    var cPrintoutProcess = new CertPrintoutProcess(_printoutBridgeHandler.GetBroker(pkgInfo, CertPrintoutProcess.GetLoggingProperties(additionalData)),
				pkgInfo.Manifest.CertificateStore, dataPath, additionalData ?? new System.Collections.Generic.Dictionary<string, object>(), langVal,
                certificateInfo.Code, outputStream, culture, this._logger);

			cPrintoutProcess.Disposed += OnProcessDisposed;

			return cPrintoutProcess;
		}

		/// <summary>
		/// This static handler only detaches itself from the disposed process. The cast holds
		/// because CreateProcess attaches it to CertPrintoutProcess instances only.
		/// </summary>
		private static void OnProcessDisposed(object sender, EventArgs eventArgs)
		{
			var process = (CertPrintoutProcess) sender;
			process.Disposed -= OnProcessDisposed;
		}
	}
}
