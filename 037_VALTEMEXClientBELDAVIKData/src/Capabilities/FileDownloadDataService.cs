/*
 * Reads, updates and deletes file-download records tied to service tools through the injected
 * data-access component. Every method opens its own session with `_dac.Open()` and disposes it
 * before returning. Each query is therefore materialized or reduced to a single value inside that
 * `using` block. Records are matched to a service tool by the tool's name, either through a join
 * on `ServiceTool.Id` or through the `ServiceTool.Name` navigation.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class FileDownloadDataService : IFileDownloadDataService
    {
        private readonly IDataAccessComponent _dac;

        public FileDownloadDataService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// A null `serviceToolName` returns every record in storage order. Any other value joins to
        /// the service tool and keeps only that tool's records, sorted by `Id`. An unknown name
        /// gives an empty list, not null.
        /// </summary>
        public IList<IFileDownloadData> GetFileDownloadDataByServiceTool(string serviceToolName )
        {
            List<IFileDownloadData> data;

            using (var da = _dac.Open())
            {
                if (serviceToolName == null)
                {
                    data = da.Query<FileDownloadData>().ToList<IFileDownloadData>();
                }
                else
                {
                    data = (from fdd in da.Query<FileDownloadData>()
                            join st in da.Query<ServiceTool>() on fdd.ServiceTool.Id equals st.Id
                            where st.Name == serviceToolName
                            orderby fdd.Id
                            select fdd).ToList<IFileDownloadData>();
                }
            }
            return data;
        }

        /// <summary>
        /// Picks the `Version` of the tool's record with the highest `SequenceNumber`. For example,
        /// with sequence numbers 3 and 7 it returns the version stored on 7. It returns null when
        /// the tool has no records.
        /// </summary>
        public string GetSoftwareVersion( string serviceToolName)
        {
            using (var da = _dac.Open())
            {
                return (from fdd in da.Query<FileDownloadData>()
                        join st in da.Query<ServiceTool>() on fdd.ServiceTool.Id equals st.Id
                        where st.Name == serviceToolName
                        orderby fdd.SequenceNumber descending
                        select fdd.Version).FirstOrDefault();
            }
        }

        public void SetPatchNotificationDate(long id)
        {
            using (var da = _dac.Open())
            {
                // Only a patch file that is not yet deployed gets a notification date. An unknown
                // id or any other record is ignored silently.
                var fileDownloadData = da.Query<FileDownloadData>().Where(x => x.Id == id && x.IsPatchFile && !x.Deployed).FirstOrDefault();
                if (fileDownloadData != null)
                {
                    // Stores local machine time, not UTC.
                    fileDownloadData.NotificationDate = System.DateTime.Now;
                    da.Save<FileDownloadData>(fileDownloadData);
                }
            }
        }

        public void MarkAsDeployed(long id)
        {
            using (var da = _dac.Open())
            {
                // Unlike `SetPatchNotificationDate`, this does not check whether the record is a
                // patch file. An unknown id does nothing.
                var fileDownloadData = da.Query<FileDownloadData>().Where(x => x.Id == id).FirstOrDefault();
                if (fileDownloadData != null)
                {
                    fileDownloadData.Deployed = true;
                    da.Save(fileDownloadData);
                }
            }
        }

        public void DeleteFileDownloadData(string fileName, string serviceTool)
        {
            using (var da = _dac.Open())
            {
                // Only the first record matching both the file name and the tool name is deleted.
                // Any further matches remain.
                var data = (from fdd in da.Query<FileDownloadData>()
                            where fdd.FileName == fileName && fdd.ServiceTool.Name == serviceTool
                            select fdd).FirstOrDefault();
                if (data!=null)
                {
                    da.Delete(data);
                }
            }
        }

        public IFileDownloadData SaveFileDownloadData(IFileDownloadData data)
        {
            using (var da = _dac.Open())
            {
                // The id returned by `Save` is written back into the caller's object, so the same
                // instance comes back carrying its stored id.
                data.EntityId.Id = da.Save(data);
                return data;
            }
        }

        public IFileDownloadData GetFileDownloadData(string fileName)
        {
            using (var da = _dac.Open())
            {
                // Matches on file name alone across all service tools and returns the first hit,
                // or null.
                return da.Query<FileDownloadData>().FirstOrDefault(y => y.FileName == fileName);
            }
        }
    }
}
