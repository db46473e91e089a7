/*
 * Copies one stream to another in 4096-byte chunks, async or blocking, and reports the running
 * byte total to a callback after each chunk is written.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace PRIRONOR.PDR.Client.Impl
{
    public static class StreamHelper
    {
        public static async Task CopyStreamsAsync(Stream source, Stream target, Action<long> onBytesWritten)
        {
            var buffer = new byte[4096];
            var totalRead = 0L;
            int read;
            // The loop ends when a read returns 0 at the end of the source. With full reads, a
            // 10000-byte source reports 4096, 8192 and then 10000.
            while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0) {
                await target.WriteAsync(buffer, 0, read);
                totalRead += read;
                onBytesWritten.Invoke(totalRead);
            }
        }

        public static void CopyStreams(Stream source, Stream target, Action<long> onBytesWritten)
        {
            var buffer = new byte[4096];
            int read;
            long totalRead = 0;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0) {
                target.Write(buffer, 0, read);
                totalRead += read;
                onBytesWritten.Invoke(totalRead);
            }
        }
    }
}
