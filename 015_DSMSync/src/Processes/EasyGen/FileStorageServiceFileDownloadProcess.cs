/*
 * Mirrors a remote file store into the local report source folder, then registers service document
 * types for the JSON files it ends up with. Start checks the configured address, fetches two name
 * lists ("file/list" and "file/metadata/list"), downloads every listed name into the folder,
 * deletes names returned by EasyGenHelper.ListDevelopmentFiles that appear in neither list, and
 * adds server document types for unknown short names. Each phase reports its own error through
 * OnError and ends the run, so later phases run only after earlier ones succeed. DownloadFile
 * relies on IsInsideFolder to refuse names that resolve outside the folder.
 */
using DSMApplication.Service.Utilities;
using DSMServiceDocuments.EasyGen;
using DSMUtilities;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.IO;

namespace DSMSync.Processes.EasyGen
{
    internal class FileStorageServiceFileDownloadProcess : ProcessBase
    {
        public FileStorageServiceFileDownloadProcess() : base(ServiceLifeStyle.Reuse)
        {
        }

        public override string MessageKey => "EasyGen " + TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.EasyGenFileStorageServiceFileDownload;

        public override async void Start(int count)
        {
            OnStarted("EasyGen: " + TranslationDictionary.GetText("SYNC_STARTING") + " " + TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"));

            // When the address is not an absolute, well-formed URI the run completes with a false
            // flag before any request, download or deletion.
            if (!Uri.IsWellFormedUriString(EasyGenStatic.FileStorageUri, UriKind.Absolute))
            {
                OnCompleted("EasyGen: " + TranslationDictionary.GetText("SYNC_EASYGEN_DOWNLOAD_SKIPPED"), false);
                return;
            } // addon uri not configured
            List<string> FilesList;
            List<string> MetadataList;
            using (var http = new HttpClient())
            {
                // The secret is UTF-8 encoded, then Base64 encoded, and sent on every request from
                // this client under the "Secret" scheme.
                var secretBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(EasyGenStatic.FileStorageSecret));
                http.DefaultRequestHeaders.Add("Authorization", $"Secret {secretBase64}");

                http.BaseAddress = new Uri(EasyGenStatic.FileStorageUri);

                try
                {
                    // A null deserialization result becomes an empty list so the loops and Except
                    // calls below still work; any HTTP or JSON failure here ends the run before
                    // anything is written.
                    FilesList = await LoadFileList(http, "file/list") ?? new List<string>();
                    MetadataList = await LoadFileList(http, "file/metadata/list") ?? new List<string>();
                }
                catch (Exception exc)
                {
                    OnError("EasyGen: " + TranslationDictionary.GetText("SYNC_EASYGEN_ERROR_DOWNLOAD"), exc, true);
                    Logger.Error("EasyGen file storage process", exc);
                    return;
                }

                try
                {
                    // CreateDirectory does nothing when the folder exists; it must run before
                    // WriteAllBytes, which does not create folders.
                    Directory.CreateDirectory(EasyGenStatic.DevReportSourceFolder);

                    foreach (var file in FilesList)
                    {
                        // Downloads run one after another; a non-success status throws, which ends
                        // the loop and skips cleanup and the document type update.
                        await DownloadFile(http, "file/" + file, file);
                    }
                    foreach (var file in MetadataList)
                    {
                        // Metadata files are saved under their bare name in the same folder, so a
                        // metadata name equal to a file name overwrites that file.
                        await DownloadFile(http, "file/metadata/" + file, file);
                    }
                }
                catch (Exception exc)
                {
                    OnError("EasyGen: " + TranslationDictionary.GetText("SYNC_EASYGEN_ERROR_REMOVE"), exc, true);
                    Logger.Error("EasyGen file storage process", exc);
                    return;
                }
            }

            try
            {
                // Both lists are definitely assigned here because each catch above returns.
                // Example: local {a.json, b.xlsx}, files {b.xlsx}, metadata {} leaves only a.json
                // to delete; names are compared with default case-sensitive string equality.
                foreach (var file in EasyGenHelper.ListDevelopmentFiles().Except(FilesList).Except(MetadataList).ToList())
                {
                    DeleteFile(file);
                }
            }
            catch (Exception exc)
            {
                OnError("EasyGen: " + TranslationDictionary.GetText("SYNC_EASYGEN_ERROR_REMOVE"), exc, true);
                Logger.Error("EasyGen file storage process", exc);
                return;
            }
            try
            {
                // Runs after cleanup, so it reads only the JSON files still in the folder.
                UpdateDocumentTypes();
            }
            catch (Exception exc)
            {
                OnError("EasyGen: " + TranslationDictionary.GetText("SYNC_EASYGEN_ERROR_DOCUMENT_TYPE_UPDATE"), exc, true);
                Logger.Error("EasyGen file storage process", exc);
                return;
            }

            OnCompleted("EasyGen: " + TranslationDictionary.GetText("SYNC_FINISHED") + " " + TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"), true);
        }

        /// <summary>
        /// Each tuple's first item becomes DisplayName and its second becomes SystemName; a type is
        /// added only when no existing SystemName equals the short name. The server list is read
        /// once, so two JSON files sharing a short name each cause an add.
        /// </summary>
        private static void UpdateDocumentTypes()
        {
            var docTypes = GetAllExcelFullAndShortDocumentTypeNames();
            var proxy = Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>();
            var allTypes = proxy.Call(x => x.GetAllServiceDocumentTypes());

            foreach (var doc in docTypes.Where(d => !allTypes.Any(t => t.SystemName == d.Item2)).ToArray())
            {
                var newType = proxy.Call(x => x.InitializeServiceDocumentType());
                newType.DisplayName = doc.Item1;
                newType.SystemName = doc.Item2;

                proxy.Call(x => x.AddUpdateServiceDocumentType(newType));
            }
        }

        /// <summary>
        /// Reads every top-level *.json file in the report folder as a flat object of string
        /// values; a file lacking "FullName" or "ShortName" throws KeyNotFoundException, which
        /// Start reports as a document type update error.
        /// </summary>
        public static List<Tuple<string,string>> GetAllExcelFullAndShortDocumentTypeNames()
        {
            var result = new List<Tuple<string,string>>();
            foreach(var file in Directory.GetFiles(EasyGenStatic.DevReportSourceFolder, "*.json"))
            {
                var content = System.IO.File.ReadAllText(file);
                var parsedContent = JsonConvert.DeserializeObject<Dictionary<string, string>>(content);
                var fullName = parsedContent["FullName"];
                var shortName = parsedContent["ShortName"];
                var tuple = new Tuple<string, string>(fullName, shortName);
                result.Add(tuple);

            }
            return result;
        }

        private void DeleteFile(string fileName)
        {
            var filePath = Path.Combine(EasyGenStatic.DevReportSourceFolder, fileName);
            // A missing file is not an error.
            if (!System.IO.File.Exists(filePath)) return;
            System.IO.File.Delete(filePath);
        }

        private async Task<bool> DownloadFile(HttpClient http, string uriPath, string fileName)
        {
            var filePath = Path.Combine(EasyGenStatic.DevReportSourceFolder, fileName);
            // A rejected name is logged and skipped with a false result instead of throwing, so
            // the remaining downloads continue.
            if (!IsInsideFolder(EasyGenStatic.DevReportSourceFolder, filePath))
            {
                Logger.Error("EasyGen file storage process: file name outside of report folder skipped: " + fileName);
                return false;
            }
            // The whole body is buffered in memory and then written over any existing file at that
            // path.
            var bytes = await (await http.GetAsync(uriPath).ConfigureAwait(false)).EnsureSuccessStatusCode()
                .Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            System.IO.File.WriteAllBytes(filePath, bytes);
            return true;
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            var baseFull = Path.GetFullPath(folder);
            // Appending the separator keeps a sibling such as C:\Reports2\x from matching
            // C:\Reports.
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            // GetFullPath resolves ".." segments first: folder C:\R with name "..\x.json" gives
            // C:\x.json, which does not start with C:\R\, so the result is false. The comparison
            // ignores case.
            return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        private async Task<List<string>> LoadFileList(HttpClient http, string uriPath)
        {
            // The response body must be a JSON array of strings; a non-success status throws
            // before parsing.
            return JsonConvert.DeserializeObject<List<string>>(await (await http.GetAsync(uriPath).ConfigureAwait(false)).EnsureSuccessStatusCode()
                .Content.ReadAsStringAsync());
        }
    }
}
