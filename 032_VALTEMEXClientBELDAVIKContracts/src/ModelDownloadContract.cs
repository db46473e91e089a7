/*
 * Carries one downloaded model record. The constructor copies each of its eleven arguments into a
 * property without validation.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ModelDownloadContract
    {
        /// <summary>
        /// serverId comes ninth, after statusId, rather than first as in the other constructors
        /// here that take one, so positional calls must follow this order. The bools sapDefined,
        /// isGeneric and approved can also be swapped silently.
        /// </summary>
        public ModelDownloadContract(long manufacturerServerId, string modelTypeName, string modelName, string productHierarchy, string materialDescription, bool sapDefined, string familyName, int statusId, long serverId, bool isGeneric, bool approved)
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
            Approved = approved;
        }

        public long ManufacturerServerId { get; set; }
        public string ModelTypeName { get; set; }
        public string ModelName { get; set; }
        public string ProductHierarchy { get; set; }
        public string MaterialDescription { get; set; }
        public bool SAPDefined { get; set; }
        public string FamilyName { get; set; }
        /// <summary>
        /// StatusId is an int whose values are not interpreted anywhere in this type.
        /// </summary>
        public int StatusId { get; set; }
        public long ServerId { get; set; }
        public bool IsGeneric { get; set; }
        public bool Approved { get; set; }
    }
}
