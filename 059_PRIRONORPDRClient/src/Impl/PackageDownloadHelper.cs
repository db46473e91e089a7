/*
 * Downloads a package into a per-version folder under a local root and unpacks it there. The async
 * and blocking entry points follow the same order: prepare the folder and pick an unused temporary
 * file name, have the package id write its content to that file, then pass it to the injected
 * archive manager and delete it. The caller gets back the folder path.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace PRIRONOR.PDR.Client.Impl
{
    public class PackageDownloadHelper : IPackageDownloadHelper
    {
        private readonly ICompressedFileManager _compressedFileManager;

        public PackageDownloadHelper(ICompressedFileManager compressedFileManager)
        {
            _compressedFileManager = compressedFileManager;
        }

        public async Task<string> DownloadAndDecompressAsync(string packageLocalFolder, IPackageId packageId, Action<long, long> onBytesWritten = null)
        {
            var (localCompressedFile, targetFolder) = PrepareFolder(packageLocalFolder, packageId);

            await packageId.WritePackageContentToFileAsync(localCompressedFile.FullName, onBytesWritten);

            DecompressAndCleanup(localCompressedFile, targetFolder);

            return targetFolder.FullName;
        }

        public string DownloadAndDecompress(string packagesLocalFolder, IPackageId packageId, Action<long, long> onBytesWritten = null)
        {
            var (localCompressedFile, targetFolder) = PrepareFolder(packagesLocalFolder, packageId);

            packageId.WritePackageContentToFile(localCompressedFile.FullName, onBytesWritten);

            DecompressAndCleanup(localCompressedFile, targetFolder);

            return targetFolder.FullName;
        }

        private static (FileInfo localCompressedFile, DirectoryInfo targetFolder) PrepareFolder(
            string packageLocalFolder, IPackageId packageId)
        {
            // The layout is root/name/v+version; for example, root "pkgs", name "core" and version
            // "1.2" give pkgs/core/v1.2. Create leaves an existing folder as it is.
            var targetFolder = new DirectoryInfo(Path.Combine(packageLocalFolder, packageId.PackageName, "v" + packageId.PackageVersion));

            targetFolder.Create();

            FileInfo localCompressedFile;
            // Random names are drawn until one is not already present, so no earlier file in the
            // folder is overwritten.
            do {
                localCompressedFile = new FileInfo(Path.Combine(targetFolder.FullName, Path.GetRandomFileName()));
            } while (localCompressedFile.Exists);

            return (localCompressedFile, targetFolder);
        }

        private void DecompressAndCleanup(FileSystemInfo localCompressedFile, FileSystemInfo targetFolder)
        {
            // The downloaded archive is deleted even if decompression throws. The exception still
            // reaches the caller, and any files already extracted stay in place.
            try {
                _compressedFileManager.Decompress(localCompressedFile.FullName, targetFolder.FullName);
            } finally {
                localCompressedFile.Delete();
            }
        }
    }
}
