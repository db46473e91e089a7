namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System;
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Product File interface.
    /// </summary>
    public interface IProductFile : IEntity<IProductFile>, IValidate
    {
        /// <summary>
        /// Gets or sets the FileName.
        /// </summary>
        string FileName
        {
            // File name of the product file.
            get; set;
        }

        /// <summary>
        /// Gets or sets the Content.
        /// </summary>
        string Content
        {
            // File content held as a string; it may be large.
            get; set;
        }

        /// <summary>
        /// Gets or sets the Date.
        /// </summary>
        DateTime Date
        {
            // Non-nullable date, so it always holds a value, even the default.
            get; set;
        }

        /// <summary>
        /// Gets or sets the Model.
        /// </summary>
        string Model
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the KeyType.
        /// </summary>
        string KeyType
        {
            // KeyType and KeyValue are used together as a pair.
            get; set;
        }

        /// <summary>
        /// Gets or sets the KeyValue.
        /// </summary>
        string KeyValue
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the Generator.
        /// </summary>
        string Generator
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the SerialNumber.
        /// </summary>
        string SerialNumber
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the Validation.
        /// </summary>
        string Validation
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the Version.
        /// </summary>
        string Version
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the isDownloaded flag.
        /// </summary>
        bool IsDownloaded
        {
            // Set once the file has been downloaded.
            get; set;
        }

        /// <summary>
        /// Gets or sets Filepath.
        /// </summary>
        string FilePath { get; set; }
    }
}
