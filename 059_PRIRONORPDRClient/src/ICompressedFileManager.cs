/*
 * Declares one operation that extracts a compressed file into a target folder.
 */
namespace PRIRONOR.PDR.Client
{
  public interface ICompressedFileManager
  {
    void Decompress(string compressedFilePath, string targetFolder);
  }
}
