using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Automatic weighing class: a named class that device and model automatic weighing
    /// configurations point to.
    /// </summary>
    public interface IAutomaticWeighingClass : IEntity<IAutomaticWeighingClass>, IValidate, ICacheable
    {
        string Name { get; set; }
    }
}
