using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the StateProvince entity.
    /// </summary>
    public interface IStateProvince : IEntity, IEntity<IStateProvince>
    {
        String Code { get; set; }
        String Description { get; set; }
        ICountry Country { get; set; }
    }
}
