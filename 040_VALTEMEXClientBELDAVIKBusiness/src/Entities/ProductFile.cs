/*
 * Holds a product file's name, content and path, plus metadata such as model, version, key type
 * and value, generator, serial number and a downloaded flag. Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ProductFile : EntityBase<IProductFile>, IProductFile
    {
        public string FileName { get; set; }
        public string Content { get; set; }
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
        /// <summary>
        /// Date is a non-nullable DateTime, so an unset date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime Date { get; set; }
        public string Model { get; set; }
        public string Version { get; set; }
        public string KeyType { get; set; }
        public string KeyValue { get; set; }
        public string Generator { get; set; }
        public string SerialNumber { get; set; }
        public string Validation { get; set; }
        public bool IsDownloaded { get; set; }
        public string FilePath { get; set; }
    }

}
