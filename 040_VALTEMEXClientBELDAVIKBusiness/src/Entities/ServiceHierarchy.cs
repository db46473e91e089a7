/*
 * Internal entity linking a model type to its service hierarchy entry. It holds a SapId, a
 * division, a service business unit, a description and a Level3Description. Validation always
 * succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{

    internal class ServiceHierarchy : EntityBase<IServiceHierarchy>, IServiceHierarchy
    {
        public IModelType ModelType { get; set; }
        public string SapId { get; set; }
        public string Division { get; set; }
        public string ServiceBusinessUnit { get; set; }
        public string Description { get; set; }
        public string Level3Description { get; set; }
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }

}
