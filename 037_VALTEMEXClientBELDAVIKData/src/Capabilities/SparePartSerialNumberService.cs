/*
 * Reads, deletes and records downloads of spare part serial numbers, and each method opens its own
 * connection from the shared data access component. Deletion reloads every entity by its Id in the
 * open session rather than deleting the objects passed in. Downloads go through a stored procedure
 * that takes a part number and a serial number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate.Transform;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class SparePartSerialNumberService:ISparePartSerialNumberService
    {
        private readonly IDataAccessComponent _dac;

        public SparePartSerialNumberService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region Implementation of ISparePartSerialNumberService

        public IList<ISparePartSerialNumber> GetAllSparePartSerialNumbers()
        {
            using (var db = _dac.Open())
            {
                return db.Query<SparePartSerialNumber>().Select(m => m).ToList().Cast<ISparePartSerialNumber>().ToList();
            }
        }

        public ISparePartSerialNumber GetSparePartSerialNumber(Identifier<ISparePartSerialNumber> id)
        {
            using (var db = _dac.Open())
            {
                return db.Read<SparePartSerialNumber>(id.Id);
            }
        }

        public void RemoveSerialNumbers(List<ISparePartSerialNumber> sparePartSerilaNumbers)
        {
            using (var db = _dac.Open())
            {
                // An empty list opens a connection and does nothing. Otherwise the list is walked
                // in order, with one read and one delete for each entry.
                foreach (var sparePartSerilaNumber in sparePartSerilaNumbers)
                {
                    var entity = db.Read<SparePartSerialNumber>(sparePartSerilaNumber.Id);
                    db.Delete(entity);
                }
            }
        }

        public void AddUpdateSparePartSerialNumberDownload(Tuple<string, string> download)
        {
            using (var db = _dac.Open())
            {
                var parameters = new List<IParameter>() { db.GetParameter("PartNumber", download.Item1), db.GetParameter("SerialNumber", download.Item2) };
                // The scalar from this call is discarded, unlike the tracking download method,
                // which returns its long.
                db.ExecuteScalar<long>("AddUpdateSparePartSerialNumberDownload", parameters, true);
            }
        }

        #endregion

        public IList<ISparePartSerialNumber> GetAllSerialNumbersForSparePart(string partNumber)
        {
            using (var db = _dac.Open())
            {
                // Filters through the SparePart relation on an exact PartNumber match, and no
                // match gives an empty list.
                return db.Query<SparePartSerialNumber>().Where(m => m.SparePart.PartNumber.Equals(partNumber)).ToList().Cast<ISparePartSerialNumber>().ToList();
            }
        }
    }
}
