namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Scale model interface.
    /// </summary>
    public interface IModel : IEntity<IModel>, IValidate
    {
        /// <summary>
        /// Gets or sets model name.
        /// </summary>
        string Name
        {
            // Stored model name; DisplayedName is derived and may differ.
            get; set;
        }

        /// <summary>
        /// Gets display name.
        /// </summary>
        string DisplayedName
        {
            // Read-only; computed by the implementation.
            get;
        }

        /// <summary>
        /// Gets or sets SAP object id.
        /// </summary>
        long? ServerId
        {
            // Despite its summary, this is the nullable server id; null for a model created
            // locally.
            get; set;
        }

        /// <summary>
        /// Gets or sets the manufacturer. 
        /// </summary>
        IManufacturer Manufacturer
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the product hierarchy. 
        /// </summary>
        string ProductHierarchy
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the material description. 
        /// </summary>
        string MaterialDescription
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets type entity.
        /// </summary>
        IModelType ModelType
        {
            // Model type entity, with its localized names.
            get; set;
        }

        /// <summary>
        /// Gets or sets type family.
        /// </summary>
        IFamily Family
        {
            // Family the model belongs to; a cacheable lookup.
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the model is SAP defined.
        /// </summary>
        bool SAPDefined
        {
            // Marks a model defined in SAP rather than one created locally.
            get; set;
        }

        /// <summary>
        /// Status of the model.
        /// </summary>
        Status Status
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the model is created on cloud. 
        /// </summary>
        bool IsGeneric
        {
            // The summary says this marks a model created on the cloud.
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the model is approved for any legal verification. 
        /// </summary>
        bool Approved
        {
            // Approval flag for legal verification.
            get; set;
        }
    }
}
