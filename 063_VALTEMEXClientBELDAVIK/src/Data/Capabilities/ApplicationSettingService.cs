/*
 * Reads and writes application setting records through a data access component, opening a new
 * IDataAccess in each method and disposing it before the method returns. Reads use LINQ queries
 * over the ApplicationSetting entity. Writes do not save the entity directly; they pass typed
 * parameters to the database routine "AddUpdateApplicationSettingDownload" and return the long it
 * yields. AddUpdateApplicationSetting first copies an IApplicationSetting into an
 * ApplicationSettingContract, so local edits and downloaded settings share one write path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using NHibernate;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ApplicationSettingService : IApplicationSettingService
    {
        private readonly IDataAccessComponent _dac;

        public ApplicationSettingService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IApplicationSetting> GetAllApplicationSettings()
        {
            using (IDataAccess db = _dac.Open())
            {
                // The first ToList loads the rows while the data access is still open. Cast and
                // the second ToList then turn them into a list of the interface type.
                return (from m in db.Query<ApplicationSetting>() select m).ToList().Cast<IApplicationSetting>().ToList();
            }
        }

        public IApplicationSetting GetApplicationSetting(Identifier<IApplicationSetting> id)
        {
            using (IDataAccess db = _dac.Open())
            {
                return db.Read<ApplicationSetting>(id.Id);
            }
        }

        public IApplicationSetting GetApplicationSetting(bool isTechnicianSpecific, string application, string key1, string key2)
        {
            using (IDataAccess db = _dac.Open())
            {
                // When key2 is null, the first branch matches rows whose Key2 is null. Otherwise
                // Key2 must equal key2. Returns the first match, or null when nothing matches.
                return (from m in db.Query<ApplicationSetting>()
                        where m.IsTechnicianSpecific == isTechnicianSpecific
                        && m.Application == application 
                        && m.Key1 == key1 && (m.Key2 == null && key2 == null || m.Key2 == key2)
                        select m).FirstOrDefault();
            }
        }

        public IList<IApplicationSetting> GetChangedApplicationSettings()
        {
            using (IDataAccess db = _dac.Open())
            {
                // Picks up settings that have no ServerId yet, together with those whose
                // DataHasChanged flag is set.
                return (from m in db.Query<ApplicationSetting>() where m.ServerId == null || m.DataHasChanged == true select m).ToList().Cast<IApplicationSetting>().ToList();
            }
        }

        public long AddUpdateApplicationSetting(IApplicationSetting setting)
        {
            // Copies every field into a contract so the setting goes through the same database
            // routine used for downloads.
            ApplicationSettingContract contract = new ApplicationSettingContract(setting.ServerId, setting.IsTechnicianSpecific, setting.Application, setting.Key1, setting.Key2, setting.Value, setting.DataHasChanged, setting.LastUpdateTimeUtc);
            return AddUpdateApplicationSettingDownload(contract);

        }

        public long AddUpdateApplicationSettingDownload(ApplicationSettingContract download)
        {
            using (IDataAccess db = _dac.Open())
            {

                // Each parameter gets an explicit NHibernate type, so null values such as a
                // missing ServerId or Key2 can still be bound.
                List<IParameter> parameters = new List<IParameter>()
            {
                db.GetParameter("ServerId", download.ServerId, NHibernateUtil.Int64),
                db.GetParameter("IsTechnicianSpecific", download.IsTechnicianSpecific, NHibernateUtil.Boolean),
                db.GetParameter("Application", download.Application, NHibernateUtil.String),
                db.GetParameter("Key1", download.Key1, NHibernateUtil.String),
                db.GetParameter("Key2", download.Key2, NHibernateUtil.String),
                db.GetParameter("Value", download.Value, NHibernateUtil.String),
                db.GetParameter("DataHasChanged", download.DataHasChanged, NHibernateUtil.Boolean)
            };

                return db.ExecuteScalar<long>("AddUpdateApplicationSettingDownload", parameters, true);
            }
        }

    }
}
