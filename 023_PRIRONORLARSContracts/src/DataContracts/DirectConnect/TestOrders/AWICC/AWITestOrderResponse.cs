/*
 * Models a test order response for XML serialization. The response names the device, certificate
 * and order number and holds one Test. The Test's load setup lists target loads, each holding test
 * loads, and its execution lists timestamped weighing indications. TestOrder wraps the response as
 * its single child element. Settable properties and implicit parameterless constructors let
 * XmlSerializer build the types.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC
{
    [Serializable]
    public class AWITestOrderResponse
    {
        public string CertificateID { get; set; }
        public string DeviceManufacturer { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceSerialNo { get; set; }
        public int OrderNo { get; set; }
        public Test Test { get; set; }
    }

    [Serializable]
    public class WeighingIndicationRecord
    {
        public int Number { get; set; }
        public decimal Indication { get; set; }
        public DateTime IndicationTS { get; set; }
        public bool IsAuditRecord { get; set; }
        public string AuditCode { get; set; }
    }

    [Serializable]
    public class TestExecution
    {
        public List<WeighingIndicationRecord> WeighingIndicationRecords { get; set; }
    }

    [Serializable]
    public class Test
    {
        public string TestType { get; set; }
        public string TestTypeDescription { get; set; }
        public int TestExecutionOrder { get; set; }
        public DateTime TestBeginTS { get; set; }
        public DateTime TestEndTS { get; set; }
        public int LaneNo { get; set; }
        public int ConveyorNo { get; set; }
        public string ConveyorMode { get; set; }
        public string ConveyorSpeed { get; set; }
        public string FrontOfPlatter { get; set; }
        public string Band { get; set; }
       
        /// <summary>
        /// With no attributes, this serializes as a TestLoadSetup element holding one TargetLoad
        /// element per entry.
        /// </summary>
        public List<TargetLoad> TestLoadSetup { get; set; }

        /// <summary>
        /// Written as an AuditReasonCodes element that holds one AuditReason element per string.
        /// </summary>
        [System.Xml.Serialization.XmlArray]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "AuditReason")]
        public List<string> AuditReasonCodes { get; set; }

        public TestExecution TestExecution { get; set; }
    }

    /// <summary>
    /// A separate type from the DirectConnect TestLoad of the same name; its weights are strings,
    /// so no number format is imposed when reading.
    /// </summary>
    [Serializable]
    public class TestLoad
    {
        public string TestLoadID { get; set; }
        public string TestLoadDescription { get; set; }
        public string TestLoadUnitOfMeasure { get; set; }
        public string TestLoadGrossNominalWeight { get; set; }
        public string TestLoadNetNominalWeight { get; set; }
        public string TestLoadReferenceWeight { get; set; }
    }

    [Serializable]
    public class TargetLoad
    {
        public int Number { get; set; }
        public string TestLoadType { get; set; }

        /// <summary>
        /// XmlElement writes each load as a repeated TestLoad element directly under the target
        /// load, with no enclosing array element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("TestLoad")]
        public List<TestLoad> TestLoads { get; set; }
    }

    [Serializable]
    public class TestOrder
    {
        public AWITestOrderResponse AWITestOrderResponse { get; set; }
    }

    [Serializable]
    public class AuditReasonCode
    {
        public string AuditReason { get; set; }
    }
}
