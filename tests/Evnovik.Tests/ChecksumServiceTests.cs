/*
 * Checks that ChecksumService hashes a file's bytes with MD5 and formats the digest as lowercase
 * hex with no separators. The expected value is the well-known MD5 digest of the text abc.
 */
using System.IO;
using BELDAVIK.EVNOVIK.Features.CheckSum;
using Xunit;

namespace Evnovik.Tests
{
    public class ChecksumServiceTests
    {
        [Fact]
        public void GetFileCheckSum_IsTheLowercaseMd5HexOfTheFile()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");

            IChecksumService service = new ChecksumService();

            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", service.GetFileCheckSum(file));
            File.Delete(file);
        }
    }
}
