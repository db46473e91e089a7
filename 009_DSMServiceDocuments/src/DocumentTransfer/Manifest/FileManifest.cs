/*
 * Describes one file in a document manifest by role, MIME type and path, with value equality over
 * those three fields.
 */
using Newtonsoft.Json;
using System.IO;


namespace DSMServiceDocuments.DocumentTransfer.Manifest
{
    public class FileManifest
    {
        public string Role { get; set; }
        public string MimeType { get; set; }

        public string FileName
        {
            get
            {
                if (!string.IsNullOrEmpty(FullName))
                {
                    // Only the name part of the path is exposed, so C:\docs\a.pdf gives a.pdf; an
                    // unset path gives an empty string.
                    return Path.GetFileName(FullName);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Kept out of JSON, so a serialized manifest carries the name from FileName but not the
        /// local path.
        /// </summary>
        [JsonIgnore]
        public string FullName { get; set; }

        protected bool Equals(FileManifest other)
        {
            return Role == other.Role && MimeType == other.MimeType && FullName == other.FullName;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact runtime type match is required, so a derived manifest never equals a plain
            // FileManifest.
            if (obj.GetType() != GetType()) return false;
            return Equals((FileManifest) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor wrap on overflow. Null fields contribute 0,
            // matching Equals, which treats two nulls as equal.
            unchecked
            {
                var hashCode = (Role != null ? Role.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (MimeType != null ? MimeType.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (FullName != null ? FullName.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
