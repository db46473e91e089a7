/*
 * Exposes file-distribution operations on a remote file service: listing files, adding or updating
 * files, access records and search conditions, deleting files and updating a stored file path.
 * Every method that reaches the service follows the same pattern. It opens a session, creates a
 * proxy for the file service, makes one call, converts the results with ToBusinessEntity, and
 * closes the session in a finally block. Inputs go the other way through ToDataEntity. The
 * Initialize methods only construct empty concrete entities, so callers can fill them before
 * passing them to the AddUpdate methods.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using IFD_SearchConditions = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IFD_SearchConditions;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class FD_FileProcess : IFD_FileProcess
    {
        /// <summary>
        /// Used to create a new file-service proxy inside every method rather than holding one.
        /// </summary>
        private readonly IProxyFactory proxyFactory;
        /// <summary>
        /// Opened before and closed after every service call in this class.
        /// </summary>
        private readonly IExtendedSessionProcess sessionProcess;

        public FD_FileProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            this.proxyFactory = proxyFactory;
            this.sessionProcess = sessionProcess;
        }
        /// <summary>
        /// The optional count is forwarded unchanged, and the service decides how null is treated.
        /// Results are converted one by one into business entities.
        /// </summary>
        public IList<Contracts.Entities.IFD_File> GetAllFileDistributionFiles(int? count)
        {
            try
            {
                sessionProcess.OpenSession();
                // ToList runs the conversion before the finally block, while the session is still
                // open.
                return
                    proxyFactory.CreateProxy<IFD_FileService>()
                        .Call(x => x.GetAllFileDistributionFiles(count))
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                // Runs both on success and on an exception from OpenSession or the service call,
                // so the close always follows an attempted open.
                sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Sends the converted file to the service. It returns the entity the service sends back,
        /// converted again, not the instance passed in, so callers should use the returned object.
        /// </summary>
        public IFD_File AddUpdateFileDistributionFile(Contracts.Entities.IFD_File file)
        {
            try
            {
                sessionProcess.OpenSession();
                return
                    proxyFactory.CreateProxy<IFD_FileService>()
                        .Call(x => x.AddUpdateFileDistributionFile(file.ToDataEntity()))
                        .ToBusinessEntity();
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns an empty concrete file entity behind its interface.
        /// </summary>
        public Contracts.Entities.IFD_File InitializeFdFile()
        {
            return new FD_File();
        }

        /// <summary>
        /// Lists whatever the service reports as having an outdated checksum, converted to business
        /// entities within the open session.
        /// </summary>
        public IList<Contracts.Entities.IFD_File> GetFilesWithOutdatedCheckSum()
        {
            try
            {
                sessionProcess.OpenSession();
                return
                    proxyFactory.CreateProxy<IFD_FileService>()
                        .Call(x => x.GetFilesWithOutdatedCheckSum())
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Converts the access record for the service and returns the service's version of it
        /// converted back.
        /// </summary>
        public IFD_FileAccessed AddUpdateFileAccessed(IFD_FileAccessed filesAccessed)
        {
            try
            {
                sessionProcess.OpenSession();
                return
                    proxyFactory.CreateProxy<IFD_FileService>()
                        .Call(x => x.AddUpdateFileAccessed(filesAccessed.ToDataEntity()))
                        .ToBusinessEntity();
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Same round trip as AddUpdateFileAccessed, but for search conditions, using the alias
        /// imported above for the interface type.
        /// </summary>
        public IFD_SearchConditions AddUpdateSearchConditions(IFD_SearchConditions searchConditions)
        {
            try
            {
                sessionProcess.OpenSession();
                return
                    proxyFactory.CreateProxy<IFD_FileService>()
                        .Call(x => x.AddUpdateSearchConditions(searchConditions.ToDataEntity()))
                        .ToBusinessEntity();
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Creates an empty access record for callers to fill before AddUpdateFileAccessed.
        /// </summary>
        public IFD_FileAccessed InitializeFDFilesAccessed()
        {
            return new FD_FileAccessed();
        }

        /// <summary>
        /// Creates empty search conditions for callers to fill before AddUpdateSearchConditions.
        /// </summary>
        public IFD_SearchConditions InitializeFDSearchConditions()
        {
            return new FD_SearchConditions();
        }

        /// <summary>
        /// Returns the access records the service reports as changed, converted inside the session.
        /// </summary>
        public IList<IFD_FileAccessed> GetChangedFilesAccessed()
        {
            try
            {
                sessionProcess.OpenSession();
                return
                    proxyFactory.CreateProxy<IFD_FileService>()
                        .Call(x => x.GetChangedFilesAccessed())
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the search conditions the service reports as changed, converted inside the
        /// session.
        /// </summary>
        public IList<Contracts.Entities.IFD_SearchConditions> GetChangedSearchConditions()
        {
            try
            {
                sessionProcess.OpenSession();
                return
                    proxyFactory.CreateProxy<IFD_FileService>()
                        .Call(x => x.GetChangedSearchConditions())
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Takes the file's server-side id and passes it straight to the service. Nothing is
        /// returned.
        /// </summary>
        public void DeleteFile(long fileServerIdToDel)
        {
            try
            {
                sessionProcess.OpenSession();
                proxyFactory.CreateProxy<IFD_FileService>().Call(x => x.DeleteFile(fileServerIdToDel));
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Sends the file id, new path and downloaded checksum to the service together in one call.
        /// Nothing is returned.
        /// </summary>
        public void UpdateFilePath(long fileId, string path, string downloadedFileCheckSum)
        {
            try
            {
                sessionProcess.OpenSession();
                proxyFactory.CreateProxy<IFD_FileService>().Call(x => x.UpdateFilePath(fileId, path, downloadedFileCheckSum));
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }
    }
}
