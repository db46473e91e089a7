/*
 * Stores one product file: name and string content, a date, model, key type and value, generator,
 * serial number, validation, version, and where and whether it was downloaded.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IProductFile : IEntity, IEntity<IProductFile>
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
