/*
 * Application setting stored as a value under an application name and two keys. It carries an
 * optional server id, a technician-specific flag, a change flag and a nullable UTC update time.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IApplicationSetting : IEntity, IEntity<IApplicationSetting>
    {
        long? ServerId { get; set; }
        bool IsTechnicianSpecific { get; set; }
        string Application { get; set; }
        string Key1 { get; set; }
        string Key2 { get; set; }
        string Value { get; set; }
        bool DataHasChanged { get; set; }
        DateTime? LastUpdateTimeUtc { get; set; }
    }
}
