/*
 * Records that a file was opened, by file name and server id, with a flag for whether the record
 * has reached the server.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class FD_FileAccessed : DataEntityBase<IFD_FileAccessed>, IFD_FileAccessed
    {
        #region Properties
        public virtual string FileName
        {
            get;
            set;
        }

        public virtual bool UploadedToServer
        {
            get;
            set;
        }

        /// <summary>
        /// A plain long rather than a reference to FD_File, with the same type as FD_File.ServerId.
        /// </summary>
        public virtual long FileServerId
        {
            get;
            set;
        }

        #endregion
    }
}
