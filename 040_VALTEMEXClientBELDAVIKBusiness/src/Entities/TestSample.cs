/*
 * Serializable data contract for one test sample on a sales lead. It can be built empty or copied
 * field by field from an ITestSample.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [DataContract]
    public sealed class TestSample
    {
        [DataMember]
        public int Quantity { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Material { get; set; }
        [DataMember]
        public string Size { get; set; }
        [DataMember]
        public string Certified { get; set; }
        [DataMember]
        public string IPAC { get; set; }


        /// <summary>
        /// Leaves every member at its default: Quantity 0 and all strings null.
        /// </summary>
        public TestSample()
        {

        }

        /// <summary>
        /// Copies all six values from the interface instance. A null sample throws
        /// NullReferenceException on the first access.
        /// </summary>
        public TestSample(VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITestSample sample)
        {
            Quantity = sample.Quantity;
            Type = sample.Type;
            Material = sample.Material;
            Size = sample.Size;
            Certified = sample.Certified;
            IPAC = sample.IPAC;
        }
    }
}
