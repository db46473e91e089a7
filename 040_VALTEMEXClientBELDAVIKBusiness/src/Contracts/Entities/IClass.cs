using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the Class entity.
    /// </summary>
    public interface IClass : IEntity<IClass>, IValidate, ICacheable
    {
        string Name { get; set; }
    }
}
