/*
 * Carries product file data across the service boundary and converts it between the server data
 * contract and the client business entity. ToBusinessEntity goes from server to client, and
 * ToServiceContract goes from client to this contract. ToServiceContract also resolves a local
 * path when the file has been downloaded.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Service.Proxy;
using System;

namespace DSMApplication.Service.V1.Models
{
    [System.Runtime.Serialization.DataContract]
    public class ProductFile
    {
        [System.Runtime.Serialization.DataMember]
        public string FileName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Content { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Version { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DateTime Date { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Model { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string KeyType { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string KeyValue { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Generator { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Validation { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string SerialNumber { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsDownloaded { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string FullFilePath { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ServerPath { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string RelativeServerPath { get; set; }

       
        /// <summary>
        /// Fully qualified names are needed because the bare name ProductFile resolves to this
        /// class. Ten fields are copied one to one; download state and paths are not carried over.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Entities.ProductFile ToBusinessEntity(VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ProductFile _file)
        {
            return new VALTEMEX.Client.BELDAVIK.Business.Entities.ProductFile
            {
                FileName = _file.FileName,
                Date = _file.Date,
                KeyValue = _file.KeyValue,
                Generator = _file.Generator,
                KeyType = _file.KeyType,
                SerialNumber = _file.SerialNumber,
                Content = _file.Content,
                Validation = _file.Validation,
                Version = _file.Version,
                Model = _file.Model,
            };
        }

        /// <summary>
        /// Copies the same ten fields plus IsDownloaded. ServerPath and RelativeServerPath are not
        /// set here.
        /// </summary>
        public static ProductFile ToServiceContract(VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProductFile _file)
        {
            ProductFile file = new ProductFile
            {
                FileName = _file.FileName,
                Date = _file.Date,
                KeyValue = _file.KeyValue,
                Generator = _file.Generator,
                KeyType = _file.KeyType,
                SerialNumber = _file.SerialNumber,
                Content = _file.Content,
                Validation = _file.Validation,
                Version = _file.Version,
                Model = _file.Model,
                IsDownloaded = _file.IsDownloaded,
            };
            // FullFilePath is set only for downloaded files and otherwise stays null.
            if (file.IsDownloaded)
            {
                // Path.Combine drops earlier parts when a later part is rooted, so an absolute
                // FilePath replaces the fixed folder name, and then the app-data root too.
                var combined = System.IO.Path.Combine("Lars II", _file.FilePath);

                // The result is app data root, fixed folder, FilePath, then FileName: FilePath
                // "models\x" and FileName "a.txt" give "<app data>\<folder>\models\x\a.txt".
                file.FullFilePath = System.IO.Path.Combine(DSMUtilities.StaticUtilities.LocalUserAppDataPath, combined, file.FileName);
            }
            return file;
        }
    }
}
