/*
 * Stores a product file as its name, its string content and a date, together with model, version,
 * key type and value, generator, serial number, validation text, a download flag and a local path.
 * It has no logic.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ProductFile : DataEntityBase<IProductFile>, IProductFile
    {
        #region IProductFile 成員

        public virtual string FileName { get; set; }
        /// <summary>
        /// Content is stored as a string beside FilePath, and this class does nothing to keep the
        /// two in step.
        /// </summary>
        public virtual string Content { get; set; }
        public virtual DateTime Date { get; set; }
        public virtual string Model { get; set; }
        public virtual string Version { get; set; }
        public virtual string KeyType { get; set; }
        public virtual string KeyValue { get; set; }
        public virtual string Generator { get; set; }
        public virtual string SerialNumber { get; set; }
        public virtual string Validation { get; set; }
        public virtual bool IsDownloaded { get; set; }
        public virtual string FilePath { get; set; }

        #endregion
    }
}
