/*
 * Operations on application settings. Callers can initialize a setting, list all settings or only
 * changed ones, and look one up by id. A lookup can also use a technician flag plus an application
 * and two keys. Settings are added or updated from either a download contract or a local entity.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Core;
    using System.Collections.Generic;

    #endregion

    public interface IApplicationSettingProcess
    {
        #region ApplicationSetting...

        IApplicationSetting InitializeApplicationSetting();

        IList<IApplicationSetting> GetAllApplicationSettings();

        IApplicationSetting GetApplicationSetting(Identifier<IApplicationSetting> id);

        IApplicationSetting GetApplicationSetting(bool isTechnicianSpecific, string application, string key1, string key2);

        IList<IApplicationSetting> GetChangedApplicationSettings();

        /// <summary>
        /// Takes the ApplicationSettingContract download form; the next method takes an entity
        /// instead.
        /// </summary>
        long AddUpdateApplicationSettingDownload(ApplicationSettingContract download);

        IApplicationSetting AddUpdateApplicationSetting(IApplicationSetting setting);

        #endregion ApplicationSetting...
    }
}
