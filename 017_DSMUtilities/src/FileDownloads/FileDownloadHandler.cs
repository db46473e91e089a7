/*
 * Downloads a file over HTTP with a shared, credentialed client, collects the whole body in memory
 * chunk by chunk, and only then writes it to the file's SaveToPath. DownloadFileAsync is the entry
 * point: it clears the success flag and calls the private download routine, which restarts the
 * whole request when a chunk read fails or stalls. It then sets the flag and calls OnCompleted on
 * each observer, or on failure calls OnError and rethrows. Subscribers are kept in a public list
 * that the Unsubscriber objects returned by Subscribe also hold and edit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DSMUtilities.Localization;
using ClientUtilities;

namespace DSMUtilities.FileDownloads
{
    public class FileDownloadHandler : IObservable<IFileToDownload>
    {
        /// <summary>
        /// Created once when the type is first used, so credentials are read from
        /// Utilities.ConfigurationData at that point and later configuration changes are not picked
        /// up.
        /// </summary>
        public static HttpClientHandler dmzHttpClientHandler = new HttpClientHandler()
        {
            Credentials = new NetworkCredential(Utilities.ConfigurationData.AuthenticationUser, Utilities.ConfigurationData.AuthenticationPassword)
        };

        /// <summary>
        /// Static and shared by every handler instance; the nine-hour timeout bounds each whole
        /// request, while stalls inside the body are caught by the per-chunk read timeout below.
        /// </summary>
        public static HttpClient DMZClient = new HttpClient(dmzHttpClientHandler)
        {
            Timeout = TimeSpan.FromHours(9)
        };

        /// <summary>
        /// Three failures in total end the download: failures one and two restart it, failure three
        /// throws.
        /// </summary>
        const int _maxRetryCount = 3;
        const int _maxReadStreamTimeOut = 30 * 1000;  //30 seconds
        const int _delayBeetwenRetryRequests = 3 * 1000;  //3 seconds

        public List<IObserver<IFileToDownload>> Observers { get; internal set; }

        public FileDownloadHandler()
        {
            this.Observers = new List<IObserver<IFileToDownload>>();
        }

        public IDisposable Subscribe(IObserver<IFileToDownload> observer)
        {
            // A repeated subscription is not added twice, but it still gets its own Unsubscriber,
            // and disposing any of them removes the single entry.
            if (!Observers.Contains(observer))
            {
                this.Observers.Add(observer);
            }

            return new Unsubscriber(this.Observers, observer);
        }

        private class Unsubscriber : IDisposable
        {
            private List<IObserver<IFileToDownload>> _observers;
            private IObserver<IFileToDownload> _observer;

            public Unsubscriber(List<IObserver<IFileToDownload>> observers, IObserver<IFileToDownload> observer)
            {
                _observers = observers;
                _observer = observer;
            }

            public void Dispose()
            {
                if (_observers.Contains(_observer))
                {
                    _observers.Remove(_observer);
                }
            }
        }

        public async Task<IFileToDownload> DownloadFileAsync(IFileToDownload fileToDownload)
        {
            // Reset first so a reused IFileToDownload does not still report success from an
            // earlier call if this one throws.
            fileToDownload.WasDownloadSuccessful = false;
            try
            {
                await DownLoadAndSaveFileUsingHttpClientAsync(fileToDownload);
                fileToDownload.WasDownloadSuccessful = true;

                // Observers get OnCompleted after every successful download, not only once, so a
                // subscriber that treats it as end of stream should not be shared across
                // downloads.
                this.Observers.ForEach(observer => observer.OnCompleted());
            }
            catch(Exception ex)
            {
                // HelpLink carries the failing URL so that both observers and the caller catching
                // the rethrown exception can tell which file failed.
                ex.HelpLink = fileToDownload.Url.ToString();
                Observers.ForEach(observer => observer.OnError(ex));
                throw;
            }

            return fileToDownload;
        }

        private static async Task SaveResponseToFileSystemAsync(Stream responseFileStream, string localFileSystemStoragePath)
        {
            // CreateDirectory builds any missing folders on the path; FileMode.Create then
            // replaces an existing file.
            Directory.CreateDirectory(Path.GetDirectoryName(localFileSystemStoragePath));
            using (FileStream fileStream = new FileStream(localFileSystemStoragePath, FileMode.Create, FileAccess.Write))
            {
                // The memory stream's position is at its end after the chunks were written, so
                // without rewinding nothing would be copied and an empty file would be saved.
                responseFileStream.Position = 0;
                await responseFileStream.CopyToAsync(fileStream);
            }
        }

        /// <summary>
        /// retryCount counts earlier failed attempts; recursion passes it on, so a first call with
        /// 0 fails, retries with 1, fails, retries with 2, and the third failure reaches 3 and
        /// throws TimeoutException, which replaces the original exception.
        /// </summary>
        private async Task<IFileToDownload> DownLoadAndSaveFileUsingHttpClientAsync(IFileToDownload file, int retryCount = 0)
        {
            int _retryCount = retryCount;

            // ResponseHeadersRead returns once headers arrive so the body can be read in chunks;
            // failures here or in EnsureSuccessStatusCode are outside the retry catch and
            // propagate straight away.
            HttpResponseMessage response = await DMZClient.GetAsync(file.Url, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            using (var ms = new MemoryStream())
            {
                // 256 KiB per read (262144 bytes); the body stays in memory until complete, so a
                // failed attempt leaves no partial file on disk.
                var buffer = new Byte[1024 * 256];
                int read = 0;

                using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                {

                    do
                    {
                        // Each read gets its own 30-second token; on expiry the registration
                        // closes the response stream, which makes a read that ignores the token
                        // fail and fall into the catch.
                        using (var cts = new CancellationTokenSource(_maxReadStreamTimeOut))
            {
                CancellationToken cancellationToken = cts.Token;
                using (cancellationToken.Register(responseStream.Close))
                            {
                                try
                                {
                                    read = await responseStream.ReadAsync(buffer, 0, buffer.Length, cts.Token);
                                    await ms.WriteAsync(buffer, 0, read);
                                }
                                catch (Exception)
                                {
                                    _retryCount++;
                                    if (_retryCount >= _maxRetryCount)
                                    {
                                        throw new TimeoutException(string.Format("Request for file {0} timed out", file.Url));
                                    }
                                    await Task.Delay(_delayBeetwenRetryRequests);

                                    // A retry discards the bytes buffered so far and starts a new
                                    // request from the beginning of the file.
                                    return await DownLoadAndSaveFileUsingHttpClientAsync(file, _retryCount);
                }
            }
                        }
                    } while (read > 0);

                    await SaveResponseToFileSystemAsync(ms, file.SaveToPath);
                }

                return file;
            }
        }
    }
}
