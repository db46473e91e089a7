/*
 * Downloads a file over HTTP into memory, writes it to disk, and reports progress, completion and
 * errors to subscribed observers. DownloadFileAsync waits for the response headers and streams the
 * body in 8 KB chunks into a MemoryStream, updating the same IFileToDownload it was given. It then
 * rewinds that stream and copies it to SaveToPath. All handler instances share one static
 * HttpClient that sends credentials read from configuration. FileToDownload is the data object
 * passed through and returned, and can also give a SHA-1 checksum of a saved file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace DSMUtilities.FileDownloads
{
    public class FileDownloadHandler : IObservable<IFileToDownload>
    {
        public List<IObserver<IFileToDownload>> Observers { get; internal set; }

        public FileDownloadHandler()
        {
            Observers = new List<IObserver<IFileToDownload>>();
        }

        /// <summary>
        /// Adds an observer only once. The returned token removes it from the same list when
        /// disposed.
        /// </summary>
        public IDisposable Subscribe(IObserver<IFileToDownload> observer)
        {
            if (!Observers.Contains(observer))
            {
                Observers.Add(observer);
            }
            return new Unsubscriber(Observers, observer);
        }

        /// <summary>
        /// Static, so the handler and client are built once per process and shared by every
        /// FileDownloadHandler instance. Requests time out after nine hours.
        /// </summary>
        public static HttpClientHandler dmzHttpClientHandler = new HttpClientHandler { Credentials = new NetworkCredential(Utilities.ConfigurationData.AuthenticationUser, Utilities.ConfigurationData.AuthenticationPassword) };
        public static HttpClient DMZClient = new HttpClient(dmzHttpClientHandler) { Timeout = TimeSpan.FromHours(9) };

        public async Task<IFileToDownload> DownloadFileAsync(IFileToDownload fileToDownload)
        {
            // Set to false first, so a failed or thrown download never leaves an earlier true
            // value in place.
            fileToDownload.WasDownloadSuccessful = false;

            try
            {
                // ResponseHeadersRead returns once the headers arrive, so the body is read as a
                // stream below rather than buffered by HttpClient.
                var response = DMZClient.GetAsync(fileToDownload.Url, HttpCompletionOption.ResponseHeadersRead).Result;
                response.EnsureSuccessStatusCode();

                var observables = await DownloadResponseWithProgressUpdatesAsync(response, fileToDownload);
                await SaveResponseToFileSystemAsync(observables, fileToDownload.SaveToPath);

                fileToDownload.WasDownloadSuccessful = true;
                Observers.ForEach(observer => observer.OnCompleted());
            }
            catch (Exception e)
            {
                // The URL is placed in HelpLink so that observers and callers can tell which file
                // failed. The bare throw keeps the original stack trace.
                e.HelpLink = fileToDownload.Url.ToString();
                Observers.ForEach(observer => observer.OnError(e));
                throw;
            }

            return fileToDownload;
        }

        /// <summary>
        /// Copies the whole body into memory and returns the MemoryStream with its position at the
        /// end. If Content-Length is missing or does not parse as an int, DownloadSize is reported
        /// as 0.
        /// </summary>
        private async Task<Stream> DownloadResponseWithProgressUpdatesAsync(HttpResponseMessage response, IFileToDownload fileToDownload)
        {
            var fullFileDownloadedStream = new MemoryStream();
            using (var contentStream = await response.Content.ReadAsStreamAsync())
            {
                IEnumerable<string> contentLengthHeaderValue;
                response.Content.Headers.TryGetValues("Content-Length", out contentLengthHeaderValue);

                var bodyDownloadSize = 0;
                int.TryParse(contentLengthHeaderValue?.FirstOrDefault(), out bodyDownloadSize);

                long totalRead = 0;
                long totalReads = 0;
                var buffer = new byte[8192];
                var isMoreToRead = true;

                do
                {
                    var read = await contentStream.ReadAsync(buffer, 0, buffer.Length);
                    if (read == 0)
                    {
                        isMoreToRead = false;
                    }
                    else
                    {
                        await fullFileDownloadedStream.WriteAsync(buffer, 0, read);

                        totalRead += read;
                        totalReads += 1;

                        // Progress goes out on every tenth read only. With full 8192-byte reads,
                        // the first report shows 81920 bytes. Bytes read after the last tenth read
                        // are not reported, but OnCompleted follows in DownloadFileAsync.
                        if (totalReads % 10 == 0)
                        {
                            
                            fileToDownload.AmountOfDataDownloaded = (int)totalRead;
                            fileToDownload.DownloadSize = bodyDownloadSize;
                            
                            Observers.ForEach(observer => observer.OnNext(fileToDownload));
                        }
                    }
                }
                while (isMoreToRead);
            }

            return fullFileDownloadedStream;
        }

        private static async Task SaveResponseToFileSystemAsync(Stream responseFileStream, string localFileSystemStoragePath)
        {
            // Creates any missing parent folders. FileMode.Create overwrites an existing file at
            // the path.
            Directory.CreateDirectory(Path.GetDirectoryName(localFileSystemStoragePath));

            using (var fileStream = new FileStream(localFileSystemStoragePath, FileMode.Create, FileAccess.Write))
            {
                // The stream is rewound because filling it left its position at the end. Without
                // this, CopyToAsync would write an empty file.
                responseFileStream.Position = 0;
                await responseFileStream.CopyToAsync(fileStream);
            }
        }

        private class Unsubscriber : IDisposable
        {
            private List<IObserver<IFileToDownload>> _observers;
            private IObserver<IFileToDownload> _observer;

            public Unsubscriber(List<IObserver<IFileToDownload>> observers, IObserver<IFileToDownload> observer)
            {
                this._observers = observers;
                this._observer = observer;
            }

            public void Dispose()
            {
                // The Contains check makes a second Dispose call harmless.
                if (_observers.Contains(_observer))
                {
                    _observers.Remove(_observer);
                }
            }
        }
    }

    public class FileToDownload : IFileToDownload
    {
        private Uri url;
        private string saveToPath;
        private string fileName;
        private int amountOfDataDownloaded;
        private int downloadSize;
        private bool wasDownloadSuccessful;
        private object metadata;

        public Uri Url
        {
            get { return url; }
            set { url = value; }
        }

        public string SaveToPath
        {
            get { return saveToPath; }
            set { saveToPath = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public int AmountOfDataDownloaded
        {
            get { return amountOfDataDownloaded; }
            set { amountOfDataDownloaded = value; }
        }

        public int DownloadSize
        {
            get { return downloadSize;  }
            set { downloadSize = value;  }
        }

        public bool WasDownloadSuccessful
        {
            get { return wasDownloadSuccessful; }
            set { wasDownloadSuccessful = value; }
        }

        public object Metadata
        {
            get { return metadata; }
            set { metadata = value; }
        }

        /// <summary>
        /// Returns null when the file does not exist. Otherwise it reads the whole file into memory
        /// and returns the 20-byte SHA-1 hash as Base64, which is 28 characters.
        /// </summary>
        public static string CalculateFileSha1Checksum(string filePath)
        {
            if (!File.Exists(filePath))
                return null;

            string byteEncodedHash;
            using (var fileHashProvider = new System.Security.Cryptography.SHA1CryptoServiceProvider())
            {
                byteEncodedHash = Convert.ToBase64String(fileHashProvider.ComputeHash(File.ReadAllBytes(filePath)));
            }

            return byteEncodedHash;
        }
    }
}
