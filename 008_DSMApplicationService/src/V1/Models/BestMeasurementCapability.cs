namespace DSMApplication.Service.V1.Models
{
    using System.Runtime.Serialization;

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Client.BELDAVIK.Business.Processes;
    using VALTEMEX.Service.Proxy;

    /// <summary>
    /// Data contract pairing a service provider and weight class with a coefficient and maximum.
    /// Values pass as sent, and decimal keeps them exact across the contract.
    /// </summary>
    [DataContract]
    public class BestMeasurementCapability
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the service provider.
        /// </summary>
        /// <value>The service provider.</value>
       [DataMember]
        public string ServiceProvider { get; set; }

        /// <summary>
        /// Gets or sets the weight class.
        /// </summary>
        /// <value>The weight class.</value>
        [DataMember]
        public EquipmentClass WeightClass { get; set; }

        /// <summary>
        /// Gets or sets the coefficient.
        /// </summary>
        /// <value>The coefficient.</value>
        [DataMember]
        public decimal Coefficient { get; set; }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        /// <value>The maximum.</value>
        [DataMember]
        public decimal Maximum { get; set; }
    }
}
