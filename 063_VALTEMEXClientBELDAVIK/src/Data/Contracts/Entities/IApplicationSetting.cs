/*
 * Declares the entity contract for an application setting: a string value identified by an
 * application name and two keys.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IApplicationSetting : IEntity<IApplicationSetting>
    {
        /// <summary>
        /// Nullable, so a setting can exist without a server identifier.
        /// </summary>
        long? ServerId { get; set; }

        bool IsTechnicianSpecific { get; set; }

        string Application { get; set; }

        string Key1 { get; set; }

        string Key2 { get; set; }

        string Value { get; set; }

        bool DataHasChanged { get; set; }
    }
}
