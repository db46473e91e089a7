using System;
using System.Threading.Tasks;

namespace PRIRONOR.PDR.Client
{
  /// <summary>
  /// The returned path is {packagesLocalFolder}/{PackageName}/{PackageVersion}, for example
  /// packages/raven/be682. Two versions of one package therefore unpack side by side, and the same
  /// name and version always map to the same folder. Both methods share this contract; one blocks
  /// and the other returns a task. The optional callback gets two long progress values while the
  /// compressed file is written.
  /// </summary>
  public interface IPackageDownloadHelper
  {
    /// <summary>
    /// Downloads and decompresses the contents of a package to <paramref name="packagesLocalFolder"/>. The decompressed folder path
    /// is relative to folder that correlates to the package <see cref="IPackageId.PackageName"/> and <see cref="IPackageId.PackageVersion"/> 
    /// and is returned by this method, i.e. i.e. [<paramref name="packagesLocalFolder"/>]/[<see cref="IPackageId.PackageName"/>]/[<see cref="IPackageId.PackageVersion"/>]
    /// 
    /// The path to the decompressed package is retrurned by this method.
    /// 
    /// Callers can optionally provide a callback function to receive notifications about how many bytes of the compressed package (i.e. the .zip)
    /// have been downloaded and written to the local file system.
    /// </summary>
    /// <param name="packagesLocalFolder">The path to the folder where the package names folders are to be created.</param>
    /// <param name="packageId">The unique identifier for the package to be downloaded.</param>
    /// <param name="onBytesWritten">(optional) A callback action with which to receive progress notifications as the package file is downloaded and written to the local file system.</param>
    Task<string> DownloadAndDecompressAsync(string packagesLocalFolder, IPackageId packageId, Action<long, long> onBytesWritten = null);

    /// <summary>
    /// Downloads and decompresses the contents of a package to <paramref name="packagesLocalFolder"/>. The decompressed folder path
    /// is relative to folder that correlates to the package <see cref="IPackageId.PackageName"/> and <see cref="IPackageId.PackageVersion"/> 
    /// and is returned by this method, i.e. [<paramref name="packagesLocalFolder"/>]/[<see cref="IPackageId.PackageName"/>]/[<see cref="IPackageId.PackageVersion"/>]
    ///
    /// The path to the decompressed package is returned by this method.
    /// 
    /// Callers can optionally provide a callback function to receive notifications about how many bytes of the compressed package (i.e. the .zip)
    /// have been downloaded and written to the local file system.
    /// </summary>
    /// <param name="packagesLocalFolder">The path to the folder where the package names folders are to be created.</param>
    /// <param name="packageId">The unique identifier for the package to be downloaded.</param>
    /// <param name="onBytesWritten">(optional) A callback action with which to receive progress notifications as the package file is downloaded and written to the local file system.</param>
    string DownloadAndDecompress(string packagesLocalFolder, IPackageId packageId, Action<long, long> onBytesWritten = null);
  }
}
