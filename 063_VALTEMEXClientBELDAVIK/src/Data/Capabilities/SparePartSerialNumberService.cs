/*
 * Reads spare part serial numbers, deletes them, and records downloaded part/serial number pairs
 * through a named database command. Every method opens its own data access scope and materializes
 * any query result into a list before that scope is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SparePartSerialNumberService : ISparePartSerialNumberService
    {
        private readonly IDataAccessComponent _dac;

        public SparePartSerialNumberService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region ISparePartSerialNumberService

        public IList<ISparePartSerialNumber> GetAllSparePartSerialNumbers()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<Entities.SparePartSerialNumber>().Select(m => m).ToList().Cast<ISparePartSerialNumber>().ToList();
            }
        }

        public ISparePartSerialNumber GetSparePartSerialNumber(Identifier<ISparePartSerialNumber> id)
        {
            using (var da = _dac.Open())
            {
                return da.Read<Entities.SparePartSerialNumber>(id.Id);
            }
        }

        public void RemoveSerialNumbers(List<ISparePartSerialNumber> sparePartSerilaNumbers)
        {
            using (var da = _dac.Open())
            {
                // Only the Id of each passed object is used; the entity is re-read in this scope
                // so the delete acts on an instance the scope itself loaded.
                foreach (var serialNumber in sparePartSerilaNumbers)
                {
                    var sn = da.Read<Entities.SparePartSerialNumber>(serialNumber.Id);
                    da.Delete(sn);
                }
            }
        }

        /// <summary>
        /// Item1 is the part number and Item2 the serial number. The long returned by the command
        /// is discarded.
        /// </summary>
        public void AddUpdateSparePartSerialNumberDownload(Tuple<string, string> download)
        {
            using (var da = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    da.GetParameter("PartNumber", download.Item1),
                    da.GetParameter("SerialNumber", download.Item2)
                };

                da.ExecuteScalar<long>("AddUpdateSparePartSerialNumberDownload", parameters);
            }
        }        

        public IList<ISparePartSerialNumber> GetAllSerialNumbersForSparePart(string partNumber)
        {
            using (var da= _dac.Open())
            {
                // Serial numbers are filtered through the related spare part, keeping only those
                // whose PartNumber exactly equals the given value.
                return da.Query<Entities.SparePartSerialNumber>().Where(m => m.SparePart.PartNumber.Equals(partNumber)).ToList().Cast<ISparePartSerialNumber>().ToList();
            }
        }

        #endregion
    }
}
