using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using PRIRONOR.CertificatePrintouts.Common.Facade;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase
{
    /// <summary>
    /// A static user identity which is used for preview functions and provides default values.
    /// </summary>
    [Serializable]
    public class PreviewTechnicianIdentity
           : IContractPrintoutUserIdentity, ISerializable
    {

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public Guid Id { get; }
        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public string UserId { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewTechnicianIdentity"/> class.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        public PreviewTechnicianIdentity(string userId) : this(Guid.NewGuid(), userId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewTechnicianIdentity"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="userId">The user identifier.</param>
        public PreviewTechnicianIdentity(Guid id, string userId)
        {
            Id = id;
            UserId = userId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewTechnicianIdentity" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        // ReSharper disable once UnusedParameter.Local
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        protected PreviewTechnicianIdentity(SerializationInfo info, StreamingContext context)
        {
            // With a null info both fields stay at default: an empty Guid and a null UserId.
            Id = (Guid)(info?.GetValue(nameof(Id), typeof(Guid)));
            UserId = (string)(info?.GetValue(nameof(UserId), typeof(string)));
        }

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext" />) for this serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Across app domains the type is set explicitly so the receiving side rebuilds a
            // PreviewTechnicianIdentity.
            if (context.State == StreamingContextStates.CrossAppDomain)
            {
                info?.SetType(typeof(PreviewTechnicianIdentity));
            }

            // These names must match the keys read back in the serialization constructor.
            info?.AddValue(nameof(Id), Id);
            info?.AddValue(nameof(UserId), UserId);
        }
    }
}
