using System;
using System.Runtime.Serialization;
using PRIRONOR.CertificatePrintouts.Common.Facade;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    /// <summary>
    /// Serialization writes and reads Id and UserId by name. Renaming either key breaks data
    /// written earlier.
    /// </summary>
    [Serializable]
    public class PreviewTechnicianIdentity : IContractPrintoutUserIdentity, ISerializable
    {
        public Guid Id { get; }

        public string UserId { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewTechnicianIdentity"/> class.
        /// </summary>
        /// <param name="userId">User id</param>
        public PreviewTechnicianIdentity(string userId) : this(Guid.NewGuid(), userId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewTechnicianIdentity"/> class.
        /// </summary>
        /// <param name="id">Unique identifier</param>
        /// <param name="userId">User id</param>
        public PreviewTechnicianIdentity(Guid id, string userId)
        {
            Id = id;
            UserId = userId;
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context.</param>
        protected PreviewTechnicianIdentity(SerializationInfo info, StreamingContext context)
        {
            Id = (Guid)info?.GetValue("Id", typeof(Guid));
            // Unlike the line above, this has no null check, so a null info throws here.
            UserId = (string)info.GetValue("UserId", typeof(string));
        }

        /// <summary>
        /// Serialization function.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Crossing an app domain, the object is restored as this exact type even when a
            // subclass is being serialized.
            if (context.State == StreamingContextStates.CrossAppDomain)
            {
                info?.SetType(typeof(PreviewTechnicianIdentity));
            }

            info?.AddValue("Id", Id);
            info?.AddValue("UserId", UserId);
        }
    }
}
