/*
 * Describes a product file as text content plus identifying strings and a local path, with an
 * IsDownloaded flag that defaults to false; Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ProductFile : EntityBase<IProductFile>, IProductFile
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string FileName { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Non-nullable, so an unset Date is DateTime.MinValue rather than null.
        /// </summary>
        public System.DateTime Date { get; set; }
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
