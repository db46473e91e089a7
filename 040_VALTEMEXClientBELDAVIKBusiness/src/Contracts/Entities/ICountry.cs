using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the Country entity, written from the members of Business/Entities/Country.cs.
    /// </summary>
    public interface ICountry : IEntity<ICountry>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
        string LocalizedDescription { get; set; }
    }
}
