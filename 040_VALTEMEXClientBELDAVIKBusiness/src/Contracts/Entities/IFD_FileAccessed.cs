namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    /// <summary>
    /// Interface for File related to FileDownload module
    /// </summary>
    public interface IFD_FileAccessed : IEntity<IFD_FileAccessed>
    {
        /// <summary>
        /// Gets or sets file Name
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Gets or sets file server ID
        /// </summary>
        long FileServerId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether file accessed upload to server or not
        /// </summary>
        bool UploadedToServer { get; set; }
    }
}
