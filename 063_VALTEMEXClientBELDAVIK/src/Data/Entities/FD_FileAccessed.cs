/*
 * Records that a file was accessed: its name, its server id and a flag marking whether the record
 * was uploaded to the server.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class FD_FileAccessed : DataEntityBase<IFD_FileAccessed>, IFD_FileAccessed
    {
        #region IFD_FileAccessed 成員

        public virtual string FileName { get; set; }
        public virtual bool UploadedToServer { get; set; }
        public virtual long FileServerId { get; set; }

        #endregion
    }
}
