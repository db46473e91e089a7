using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Xml;
using VALTEMEX.Core;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    /// <summary>
    /// Represent a collection of measurements performed on a device
    /// </summary>
    public class Specification : DataEntityBase<ISpecification>, ISpecification
    {
        #region Properties Implementation
        /// <summary>
        /// Owning device. The measurement data itself is held as XML in Data.
        /// </summary>
        public virtual IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the server id.
        /// This field will be null if this specification was created on the client.
        /// It will be populated if the spec was downloaded from the server
        /// </summary>
        /// <value>
        /// The server id.
        /// </value>
        public virtual long? ServerId { get; set; }
        /// <summary>
        /// Gets or sets the certificate.
        /// </summary>
        /// <value>
        /// The certificate.
        /// </value>
        public virtual string Certificate { get; set; }
        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public virtual string Source { get; set; }
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public virtual XmlDocument Data { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is deleted; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsDeleted { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [data has changed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [data has changed]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool DataHasChanged { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Specification() { }
        #endregion
    }
}
