/*
 * Holds one model record, filled by a constructor that copies its ten arguments into settable
 * properties.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ModelDownloadContract
    {
        /// <summary>
        /// serverId is ninth, after the model and family details, not first as in the other
        /// contracts, so positional callers must follow this order. The sapDefined argument feeds
        /// SAPDefined.
        /// </summary>
        public ModelDownloadContract(long manufacturerServerId, string modelTypeName, string modelName, string productHierarchy, string materialDescription, bool sapDefined, string familyName, int statusId, long serverId, bool isGeneric)
        {
            ManufacturerServerId = manufacturerServerId;
            ModelTypeName = modelTypeName;
            ModelName = modelName;
            ProductHierarchy = productHierarchy;
            MaterialDescription = materialDescription;
            SAPDefined = sapDefined;
            FamilyName = familyName;
            StatusId = statusId;
            ServerId = serverId;
            IsGeneric = isGeneric;
        }

        /// <summary>
        /// Non-nullable long, so an unset manufacturer reads as 0.
        /// </summary>
        public long ManufacturerServerId { get; set; }
        public string ModelTypeName { get; set; }
        public string ModelName { get; set; }
        public string ProductHierarchy { get; set; }
        public string MaterialDescription { get; set; }
        public bool SAPDefined { get; set; }
        public string FamilyName { get; set; }
        public int StatusId { get; set; }
        public long ServerId { get; set; }
        public bool IsGeneric { get; set; }
    }
}
