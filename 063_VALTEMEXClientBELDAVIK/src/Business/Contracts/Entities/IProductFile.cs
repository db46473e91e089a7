/*
 * Contract for a validatable product file record: a file name with content held as a string, a
 * non-nullable date, model and key data, and serial number, validation and version strings, plus a
 * downloaded flag and a local file path.
 */
using System;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;


namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IProductFile : IEntity<IProductFile>, IValidate
    {
        string FileName { get; set; }
        string Content { get; set; }
        DateTime Date { get; set; }
        string Model { get; set; }
        string KeyType { get; set; }
        string KeyValue { get; set; }
        string Generator { get; set; }
        string SerialNumber { get; set; }
        string Validation { get; set; }
        string Version { get; set; }
        bool IsDownloaded { get; set; }
        string FilePath { get; set; }
    }
}
