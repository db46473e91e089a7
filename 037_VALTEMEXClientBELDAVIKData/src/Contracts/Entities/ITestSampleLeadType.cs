using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TestSampleLeadType entity, written from the members of Entities/TestSampleLeadType.cs.
    /// </summary>
    public interface ITestSampleLeadType : IEntity, IEntity<ITestSampleLeadType>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
