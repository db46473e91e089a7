using System;
using System.Collections.Generic;
using System.IO;
using PRIRONOR.CertificatePrintouts.Bridge.PrintoutContract;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.Facade.V4
{
	/// <summary>
	/// V4 contract: adds a CertificateStore storage type as the first parameter, ahead of the V3
	/// parameters.
	/// </summary>
	public interface IPrintoutDefinitionBridgeKeeper
	{
		/// <summary>
		/// Generates certificate printout with specified input and output parameters
		/// </summary>
		/// <param name="dataPath">Path to certificate data file</param>
		/// <param name="certificateCode">Code of certificate, used for internal verifications, temp file names, etc.</param>
		/// <param name="lang">Language code of printout</param>
		/// <param name="outputStream">Output printout stream</param>
		/// <param name="additionalData">Additional parameters if required</param>
		/// <param name="userIdentity">User identity</param>
		/// <param name="culture">Printout culture</param>
		/// <exception cref="PrintoutGeneratorException">When something was wrong with certificate generation</exception>
		/// <exception cref="PrintoutInputDataException">When input data was invalid or erroneuos</exception>
		/// <exception cref="ArgumentException">When one of specified input is invalid</exception>
		/// <exception cref="InvalidOperationException">When package initialization exception occurs</exception>
		/// <returns>Context object with metainfo and properties related to generation</returns>
		CertificatePrintoutGenerationResult Generate(CertificateStore storageType, string dataPath, string certificateCode, string lang, Stream outputStream, IDictionary<string, object> additionalData,
			IContractPrintoutUserIdentity userIdentity, string culture = null);
	}
}
