/*
 * Lists and reads equipment classes and sends downloaded classes to the database; each call opens
 * and disposes its own IDataAccess from the shared component.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class EquipmentClassService : IEquipmentClassService
    {
        private readonly IDataAccessComponent _dac;

        public EquipmentClassService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IEquipmentClass> GetAllEquipmentClasss()
        {
            using (IDataAccess db = _dac.Open())
            {
                // The identity Select leaves the rows unchanged. ToList reads them while db is
                // open, and Cast with a second ToList turns the entity list into an
                // IEquipmentClass list.
                return db.Query<EquipmentClass>().Select(m => m).ToList().Cast<IEquipmentClass>().ToList();
            }
        }

        public IEquipmentClass GetEquipmentClass(Identifier<IEquipmentClass> id)
        {
            using (IDataAccess db = _dac.Open())
            {
                return db.Read<EquipmentClass>(id.Id);
            }
        }

        public long AddUpdateEquipmentClassDownload(System.Tuple<string, string> download)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Item1 is sent as EquipmentTypeId and Item2 as Name, both as strings; the result
                // is the scalar that the AddUpdateEquipmentClassDownload command returns.
                List<IParameter> dbParams = new List<IParameter>
                {
                    db.GetParameter("EquipmentTypeId", download.Item1),
                    db.GetParameter("Name", download.Item2)
                };
                return db.ExecuteScalar<long>("AddUpdateEquipmentClassDownload", dbParams, true);
            }
        }
    }
}
