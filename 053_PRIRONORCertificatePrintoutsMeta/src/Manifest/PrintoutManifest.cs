/*
 * Holds the immutable description of a printout package: its identity (name plus printout
 * version), the certificates it covers, the contract and model versions, the entry assembly name
 * and a certificate store. Equality, hashing and the == and != operators use only the name and
 * printout version, so two manifests that differ in certificates or other versions still compare
 * equal.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.ValueMap.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    public class PrintoutManifest
    {
        public PrintoutManifest(string printoutName, CertificateInfo[] certificates, SignificantVersion contractVersion, SignificantVersion modelVersion, SignificantVersion printoutVersion, string entryAssemblyName, CertificateStore certificateStore)
        {
            // Name and printout version are stored only inside PrintoutId, and PrintoutName and
            // PrintoutVersion read them back from it.
            PrintoutId = new PrintoutPackageId(printoutName, printoutVersion);
            // An empty array is rejected with the same ArgumentNullException as null, so at least
            // one certificate is required.
            if (certificates == null || certificates.Length == 0)
                throw new ArgumentNullException(nameof(certificates));
            if (string.IsNullOrEmpty(entryAssemblyName))
                throw new ArgumentNullException(nameof(entryAssemblyName));

            // The read-only wrapper stops callers from changing the collection through this
            // property.
            Certificates = Array.AsReadOnly(certificates);
            ContractVersion = contractVersion;
            ModelVersion = modelVersion;
            EntryAssemblyName = entryAssemblyName;
            CertificateStore = certificateStore;
        }

        public string PrintoutName => PrintoutId.PrintoutName;
        public ReadOnlyCollection<CertificateInfo> Certificates { get; }
        public SignificantVersion ContractVersion { get; }
        public SignificantVersion ModelVersion { get; }
        public SignificantVersion PrintoutVersion => PrintoutId.Version;
        public string EntryAssemblyName { get; }
        public CertificateStore CertificateStore { get; }
        public string FullName => PrintoutId.ToString();
        public PrintoutPackageId PrintoutId { get; }

        /// <summary>
        /// Combines the same two fields that Equals compares, so equal manifests hash alike.
        /// </summary>
        public override int GetHashCode() =>
            PrintoutName.GetHashCode() * 17 + PrintoutVersion.GetHashCode();

        public override bool Equals(object obj)
        {
            var pm = obj as PrintoutManifest;
            // The cast to object makes this a plain null check rather than a call to the
            // overloaded == operator.
            return null != (object)pm && pm.PrintoutName == PrintoutName && pm.PrintoutVersion == PrintoutVersion;
        }

        public static bool operator ==(PrintoutManifest pm1, PrintoutManifest pm2)
        {
            // Also returns true when both sides are null.
            if (object.ReferenceEquals(pm1, pm2))
                return true;
            if (null == (object)pm1 || null == (object)pm2)
                return false;
            return pm1.PrintoutName == pm2.PrintoutName && pm1.PrintoutVersion == pm2.PrintoutVersion;
        }

        /// <summary>
        /// Defined as the negation of ==, so the two operators never disagree.
        /// </summary>
        public static bool operator !=(PrintoutManifest pm1, PrintoutManifest pm2) =>
            !(pm1 == pm2);
    }
}
