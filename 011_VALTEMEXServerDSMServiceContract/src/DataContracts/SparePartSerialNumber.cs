/*
 * Carries one spare part serial number as both a WCF data contract and an OData entity of set
 * SerialSet, through BaseODataEntity. The debugger shows it through Display.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using ODataIntegration;
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DebuggerDisplay("{Display,nq}")]
    [Serializable]
    [DataContract]
    [ODataEntityType("SerialSet")]
    public class SparePartSerialNumber:BaseODataEntity
    {
        [DataMember]
        [ODataProperty("MaterialNumber")]
        public String PartNumber { get; set; }
        [DataMember]
        [ODataIgnore]
        public Int64 SequenceNumber { get; set; }
        [DataMember]
        public String SerialNumber { get; set; }
        /// <summary>
        /// For part A1 and serial 7 this reads PartNumber: 'A1'; SerialNumber: '7'. A null value
        /// concatenates as empty quotes.
        /// </summary>
        [ODataIgnore]
        public String Display { get { return ("PartNumber: '" + PartNumber + "'; SerialNumber: '" + SerialNumber + "'"); } }
    }
}
