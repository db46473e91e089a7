/*
 * Application setting access: lookups by id or by a technician flag, an application name and two
 * keys, a list of changed settings, and two ways to add or update.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(ApplicationSettingProcessContracts))]
    public interface IApplicationSettingProcess
    {
        IApplicationSetting InitializeApplicationSetting();

        IList<IApplicationSetting> GetAllApplicationSettings();

        IApplicationSetting GetApplicationSetting(Identifier<IApplicationSetting> id);

        IApplicationSetting GetApplicationSetting(bool isTechnicianSpecific, string application, string key1, string key2);

        IList<IApplicationSetting> GetChangedApplicationSettings();

        /// <summary>
        /// Takes the service-layer ApplicationSettingContract, whereas AddUpdateApplicationSetting
        /// takes the entity and returns one.
        /// </summary>
        long AddUpdateApplicationSettingDownload(ApplicationSettingContract download);

        IApplicationSetting AddUpdateApplicationSetting(IApplicationSetting setting);
    }
}
