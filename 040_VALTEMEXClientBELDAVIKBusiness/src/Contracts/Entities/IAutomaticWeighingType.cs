using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the AutomaticWeighingType entity.
    /// </summary>
    public interface IAutomaticWeighingType : IEntity<IAutomaticWeighingType>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
