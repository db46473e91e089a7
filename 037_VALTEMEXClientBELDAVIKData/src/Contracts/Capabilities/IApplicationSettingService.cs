/*
 * Contract for application settings: listing, lookups, finding changed settings, and upserts from
 * a download contract or a local setting.
 */
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface IApplicationSettingService
    {
        IList<IApplicationSetting> GetAllApplicationSettings();
        IApplicationSetting GetApplicationSetting(Identifier<IApplicationSetting> id);
        /// <summary>
        /// A setting is found by the technician-specific flag, the application name and two keys.
        /// </summary>
        IApplicationSetting GetApplicationSetting(bool isTechnicianSpecific, string application, string key1, string key2);
        IList<IApplicationSetting> GetChangedApplicationSettings();
        long AddUpdateApplicationSettingDownload(ApplicationSettingContract download);
        long AddUpdateApplicationSetting(IApplicationSetting setting);
    }
}
