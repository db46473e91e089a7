using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TestSampleLeadType entity.
    /// </summary>
    public interface ITestSampleLeadType : IEntity, IEntity<ITestSampleLeadType>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
