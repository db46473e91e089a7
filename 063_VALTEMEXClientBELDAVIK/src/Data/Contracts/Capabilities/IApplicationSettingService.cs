/*
 * Declares internal access to application settings. Settings can be listed all or changed-only, or
 * looked up by identifier or by a technician-specific flag plus application and two key strings.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IApplicationSettingService
    {
        IList<IApplicationSetting> GetAllApplicationSettings();

        IApplicationSetting GetApplicationSetting(Identifier<IApplicationSetting> id);

        IApplicationSetting GetApplicationSetting(bool isTechnicianSpecific, string application, string key1, string key2);

        IList<IApplicationSetting> GetChangedApplicationSettings();

        /// <summary>
        /// Two write paths: downloads arrive as ApplicationSettingContract and local changes as
        /// IApplicationSetting, and both return a long.
        /// </summary>
        long AddUpdateApplicationSettingDownload(ApplicationSettingContract download);

        long AddUpdateApplicationSetting(IApplicationSetting setting);
    }
}
