using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// class that is used to communicate with the product file service
    /// </summary>
    public class ProductFileProcess : IProductFileProcess
    {
        /// <summary>
        /// Both dependencies are stored as given; the constructor does not check them for null.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="proxyFactory">proxy factory</param>
        /// <param name="sessionProcess">initializes session</param>
        public ProductFileProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// get all product files for a specific serial number
        /// </summary>
        /// <param name="serialNumber">serial number</param>
        /// <returns>list of product files</returns>
        public IList<IProductFile> GetProductFiles(string serialNumber)
        {
            try
            {
                 // Every query here is scoped to one session that is released in the finally
                 // block, even on failure.
                 _sessionProcess.OpenSession();

                // The results are mapped and collected before the session closes, so callers get a
                // fully built list.
                return
                    _proxyFactory.CreateProxy<IProductFileService>().Call(x => x.GetProductFiles(serialNumber)).Select(
                        y => y.ToBusinessEntity()).ToList();
            }
            finally
            {
                 _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// save a new product file
        /// </summary>
        /// <param name="inputProductFile">product file that should be saved</param>
        /// <returns>created product file</returns>
        public IProductFile SaveProductFile(IProductFile inputProductFile)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The input is translated to a data entity for the call, and the entity the
                // service returns is mapped back, so callers should use the returned instance.
                return
                    _proxyFactory.CreateProxy<IProductFileService>().Call(
                        x => x.SaveProductFile(ProductFileTranslation.ToDataEntity(inputProductFile)))
                        .ToBusinessEntity();

            }
            finally
            {
                 _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// gets a list of product files that contain a specific content which is given as parameter
        /// </summary>
        /// <param name="serialNumber">serial number</param>
        /// <param name="content">the content</param>
        /// <returns>list of product files matched with the specific content</returns>
        public IList<IProductFile> GetProductFilesByContent(string serialNumber, string content)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Both the serial number and the content are forwarded unchanged to the service.
                return
                    _proxyFactory.CreateProxy<IProductFileService>()
                                 .Call(x => x.GetProductFilesByContent(serialNumber, content)).Select(
                                     x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                 _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the files the service reports as not yet synced; nothing here marks them as
        /// synced.
        /// </summary>
        public IList<IProductFile> GetNotSyncedProductFiles()
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                    _proxyFactory.CreateProxy<IProductFileService>().Call(x => x.GetNotSyncedProductFiles()).Select(
                        y => y.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
