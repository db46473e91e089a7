/*
 * Pairs a printout manifest with the folder its package came from. The comparer treats two such
 * records as equal by their manifests alone, so records with equal manifests but different folders
 * count as the same.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    public class PrintoutPackageInfo
    {
        /// <summary>
        /// Both arguments are required, and an empty folder path is rejected as well.
        /// </summary>
        public PrintoutPackageInfo(PrintoutManifest manifest, string packageFolderPath)
        {
            if(string.IsNullOrEmpty(packageFolderPath)) throw new ArgumentNullException(nameof(packageFolderPath));

            Manifest = manifest ?? throw new ArgumentNullException(nameof(manifest));
            
            PackageFolderPath = packageFolderPath;
        }

        public PrintoutManifest Manifest { get; }
        
        public string PackageFolderPath { get; }
    }


    public class PrintoutPackageInfoComparer : IEqualityComparer<PrintoutPackageInfo>
    {
        /// <summary>
        /// Provides comparer instance.
        /// </summary>
        public static readonly PrintoutPackageInfoComparer Instance = new PrintoutPackageInfoComparer();

        /// <inheritdoc />
        public bool Equals(PrintoutPackageInfo x, PrintoutPackageInfo y)
        {
            if(ReferenceEquals(x, y)) return true;
            // Two nulls are already caught by the reference check above. A single null, or a null
            // manifest on either side, is unequal.
            if(x?.Manifest == null || y?.Manifest == null) 
                return false;

            return x.Manifest == y.Manifest;
        }
        
        /// <inheritdoc />
        public int GetHashCode(PrintoutPackageInfo obj)
        {
            // Unlike Equals, a null argument throws here.
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            return obj.Manifest?.GetHashCode() ?? 0;
        }
    }
}
