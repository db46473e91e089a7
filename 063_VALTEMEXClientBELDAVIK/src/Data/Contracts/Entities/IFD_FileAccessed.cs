using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Records that a document was opened; it is kept locally until it has been uploaded.
    /// </summary>
    public interface IFD_FileAccessed : IEntity, IEntity<IFD_FileAccessed>
    {
        /// <summary>
        /// Only used before this entity is uploaded to the server. This is because we use
        /// a different object on the server.
        /// </summary>
        string FileName { get; set; }
        long FileServerId { get; set; }
        bool UploadedToServer { get; set; }
    }
}
