/*
 * Stores a product file by name with its text content, date, model, version, key type and value,
 * generator, serial number and validation string. It also records whether the file was downloaded
 * and where it was saved.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ProductFile : DataEntityBase<IProductFile>, IProductFile
    {
        public virtual string FileName { get; set; }

        /// <summary>
        /// A string, so the file body is kept as text, not bytes.
        /// </summary>
        public virtual string Content { get; set; }

        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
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
    }
}
