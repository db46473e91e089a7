/*
 * Contract for a validatable service hierarchy entry for a model type, carrying a SapId, a
 * division, a service business unit and two descriptions.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IServiceHierarchy : IEntity<IServiceHierarchy>, IValidate
    {
        //model type 
        IModelType ModelType { get; set; }

        string SapId { get; set; }

        string Division { get; set; }

        string ServiceBusinessUnit { get; set; }

        string Description { get; set; }

        string Level3Description { get; set; }

    }
}
