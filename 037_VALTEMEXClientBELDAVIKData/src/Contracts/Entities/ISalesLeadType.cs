using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SalesLeadType entity.
    /// </summary>
    public interface ISalesLeadType : IEntity, IEntity<ISalesLeadType>
    {
        string Code { get; set; }
        string Description { get; set; }
        Boolean Custom { get; set; }
    }
}
