/*
 * Contract that returns a checksum string for the file at a given path.
 */
namespace BELDAVIK.EVNOVIK.Features.CheckSum
{
    public interface IChecksumService
    {
        string GetFileCheckSum(string filePath);
    }
}
