namespace DSMApplication.Service.V1.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Event arguments for BoolMessageResponse
    /// </summary>
    [DataContract]
    public class BoolMessageResponse
    {
        /// <summary>
        /// bool for Value
        /// </summary>
        [DataMember]
        public bool Value { get; set; }

        /// <summary>
        /// string for Message
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
