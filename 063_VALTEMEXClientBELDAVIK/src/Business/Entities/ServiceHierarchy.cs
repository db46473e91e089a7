/*
 * Holds one service hierarchy entry linking a model type to an SapId, division, service business
 * unit, description and level 3 description. Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    internal class ServiceHierarchy : EntityBase<IServiceHierarchy>, IServiceHierarchy
    {
        #region IValidate Properties
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        #region Properties
        public IModelType ModelType { get; set; }
        public string SapId { get; set; }
        public string Division { get; set; }
        public string ServiceBusinessUnit { get; set; }
        public string Description { get; set; }
        public string Level3Description { get; set; }
        #endregion

    }
}
