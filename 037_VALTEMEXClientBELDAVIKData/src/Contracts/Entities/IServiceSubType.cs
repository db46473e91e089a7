/*
 * Declares a service sub-type: code, description, an integer sort order, and flags for break-fix
 * use, Hourly and whether it can be added to post-paid.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceSubType entity.
    /// </summary>
    public interface IServiceSubType : IEntity, IEntity<IServiceSubType>
    {
        String Code { get; set; }
        String Description { get; set; }
        bool BreakFixEnabled { get; set; }
        int Order { get; set; }
        bool Hourly { get; set; }
        bool CanBeAddedToPostPaid { get; set; }
    }
}
