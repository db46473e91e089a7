using System;
using System.Linq;
using BELDAVIK.EVNOVIK.Core.MVVM;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Model
{
    /// <summary>
    /// Attachment offered for sending or printing. Equality and the hash use only Name and
    /// FilePath, so selection and printing flags do not affect lookups.
    /// </summary>
    public class Attachment : ChangingObject
    {
        private IAssignmentAttachmentType attachmentType;

        private string systemName;

        private double fileSize;

        bool isSelected;

        private bool isPrintable;

        public Attachment()
        {
        }

        /// <summary>
        /// Name and FilePath can be set only here, which keeps the hash stable once the object is
        /// in a set.
        /// </summary>
        public Attachment(IAssignmentAttachment attachment)
        {
            SystemName = attachment.SystemName;
            Name = attachment.Name;
            FileSize = attachment.FileSize;
            FilePath = attachment.FilePath;
            // Looks up the shared reference instance by id, so the reference check in
            // AttachmentType matches. If no id matches, the type is null.
            AttachmentType = ReferenceData.Instance.AssignmentAttachmentTypes.FirstOrDefault(x =>
                x.EntityId.Id == attachment.AssignmentAttachmentType.EntityId.Id);
        }

        /// <summary>
        /// Reflects the AssignmentAttachmentType of an attachment
        /// </summary>
        public IAssignmentAttachmentType AttachmentType
        {
            get
            {
                return attachmentType;
            }
            set
            {
                if (ReferenceEquals(attachmentType, value))
                {
                    return;
                }

                attachmentType = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(AttachmentType));
            }
        }

        /// <summary>
        /// Reflects the SystemName of an attachment
        /// </summary>
        public string SystemName
        {
            get
            {
                return systemName;
            }
            set
            {
                if (string.Equals(systemName, value, StringComparison.Ordinal))
                {
                    return;
                }

                systemName = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(SystemName));
            }
        }

        /// <summary>
        /// Reflects the name of an attachment. Read only as the name comes from the attachment that is being sent to Siebel
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Reflects the file size of an attachment
        /// </summary>
        public double FileSize
        {
            get
            {
                return fileSize;
            }
            set
            {
                // Exact double comparison: any tiny difference counts as a change.
                if (Equals(fileSize, value))
                {
                    return;
                }

                fileSize = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(FileSize));
            }
        }

        /// <summary>
        /// Gets the file path of an attachment. This is the same as it appears on the attachment that is being sent to Siebel
        /// </summary>
        public string FilePath { get; }

        /// <summary>
        /// Reflects the IsSelected attribute of the atachment. This term defines whether a row in an attachments list is checked or not
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (Equals(isSelected, value))
                {
                    return;
                }

                isSelected = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public bool Printable
        {
            get
            {
                return isPrintable;
            }
            set
            {
                if (Equals(isPrintable, value))
                {
                    return;
                }

                isPrintable = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(Printable));
            }
        }

        public override bool Equals(object other)
        {
            var otherArchive = other as Attachment;

            // Compares with the type's == operator on strings, so the match is ordinal and
            // case-sensitive.
            return otherArchive != null && (Name == otherArchive.Name && FilePath == otherArchive.FilePath);
        }

        public bool Equals(Attachment a)
        {
            return a != null && (Name == a.Name && FilePath == a.FilePath);
        }

        public override int GetHashCode()
        {
            // XOR of the two hashes: if Name and FilePath are swapped, the hash stays the same,
            // though Equals tells them apart.
            return (Name?.GetHashCode() ?? 0) ^ (FilePath?.GetHashCode() ?? 0);
        }
    }
}
