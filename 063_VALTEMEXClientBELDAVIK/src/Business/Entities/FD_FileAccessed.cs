/*
 * Holds a file name, a file server id and an UploadedToServer flag that starts false. All three
 * are virtual auto-properties that bypass DataChangeCheck, and Validate always succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class FD_FileAccessed : DataChangedEntityBase<IFD_FileAccessed>, IFD_FileAccessed
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        public virtual string FileName { get; set; }
        public virtual long FileServerId { get; set; }
        public virtual bool UploadedToServer { get; set; }
    }
}
