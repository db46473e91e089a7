/*
 * Holds one certificate code with its languages; a null or empty code, or a null or empty language
 * array, is rejected at construction.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Metadata;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
	public class CertificateInfo
	{
		public string Code { get; }
		public ReadOnlyCollection<CertificateLanguage> Languages { get; }


		public CertificateInfo(string code, CertificateLanguage[] languages)
		{
			if (string.IsNullOrEmpty(code))
				throw new ArgumentNullException(nameof(code));

			if (languages == null || languages.Length == 0)
				throw new ArgumentNullException(nameof(languages), ErrorMessages.LanguagesNull);

			Code = code;
			// Array.AsReadOnly wraps the caller's array rather than copying it, so later writes to
			// that array show through Languages.
			Languages = Array.AsReadOnly(languages);
		}
	}
}
