/*
 * Reads equipment types through sessions from the shared data access component, and creates or
 * updates them by name through a stored procedure. Each method opens and disposes its own session.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class EquipmentTypeService : Contracts.Capabilities.IEquipmentTypeService
    {
        readonly IDataAccessComponent _dac;

        public EquipmentTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IEquipmentType> GetAllEquipmentTypes()
        {
            using (var session = _dac.Open())
            {
                // The identity Select leaves the query unchanged; ToList runs it before the
                // session is disposed.
                return session.Query<Entities.EquipmentType>().Select(m=>m).ToList().Cast<IEquipmentType>().ToList();
            }
        }

        public IEquipmentType GetEquipmentType(Identifier<IEquipmentType> id)
        {
            using (var session = _dac.Open())
            {
                return session.Read<EquipmentType>(id.Id);
            }
        }

        /// <remarks>
        /// The same procedure is call for Master data download in WCF service. In case of any parameter change/add or delete , please update in procedure
        /// </remarks>
        public long AddUpdateEquipmentTypeDownload(string name)
        {
            // The session is cast to IDataExecuter to call ExecuteScalar, so a session that does
            // not implement it throws InvalidCastException.
            using (var session = _dac.Open())
            {
                // Name is the only parameter the procedure gets, so the returned id is chosen by
                // name alone.
                var download = new List<IParameter>
                {
                    session.GetParameter("Name", name)
                };
                return ((IDataExecuter)session).ExecuteScalar<long>("AddUpdateEquipmentTypeDownload", download, true);
            }
        }
    }
}
