namespace DSMApplication.Service.StorageModels.AutomatedWeighingDevice.V1
{


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mt.com/pe/AutomatedWeighingConfig/V1")]
    public enum InstrumentType {
        
        MI,
        
        MR,
        
        SR,

        WC,
    }
}
