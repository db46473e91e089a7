/*
 * Declares a setting keyed by application and two keys, holding a string value, with an optional
 * server id, an optional last-update time, and a flag for technician-specific settings.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ApplicationSetting entity.
    /// </summary>
    public interface IApplicationSetting : IEntity<IApplicationSetting>, IValidate
    {
        long? ServerId { get; set; }
        bool IsTechnicianSpecific { get; set; }
        string Application { get; set; }
        string Key1 { get; set; }
        string Key2 { get; set; }
        string Value { get; set; }
        DateTime? LastUpdateTimeUtc { get; set; }
    }
}
