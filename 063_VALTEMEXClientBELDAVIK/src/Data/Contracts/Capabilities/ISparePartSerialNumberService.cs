using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// SparePartSerialNumber Service.
    /// </summary>
    internal interface ISparePartSerialNumberService
    {
        /// <summary>
        /// Gets all SparePartSerialNumber.
        /// </summary>
        /// <returns>Return all SparePartSerialNumber on success.</returns>
        IList<ISparePartSerialNumber> GetAllSparePartSerialNumbers();

        /// <summary>
        /// Gets the SparePartSerialNumber.
        /// </summary>
        /// <param name="id">The SparePartSerialNumber Id.</param>
        /// <returns>Return SparePartSerialNumber on success.</returns>
        ISparePartSerialNumber GetSparePartSerialNumber(Identifier<ISparePartSerialNumber> id);

        /// <summary>
        /// AddUpdate SparePartSerialNumber Download.
        /// </summary>
        /// <param name="download">The SparePartSerialNumber Download.</param>
        void AddUpdateSparePartSerialNumberDownload(Tuple<string, string> download);

        /// <summary>
        /// Gets all SerialNumbers for a SparePart.
        /// </summary>
        /// <param name="partNumber">PartNumber of the SparePart.</param>
        /// <returns>Return a list of all SerialNumbers of SparePart.</returns>
        IList<ISparePartSerialNumber> GetAllSerialNumbersForSparePart(string partNumber);

        /// <summary>
        /// Removes a group of SerialNumbers from a SparePart.
        /// </summary>
        /// <param name="sparePartSerilaNumbers">The SerialNumbers.</param>
        void RemoveSerialNumbers(List<ISparePartSerialNumber> sparePartSerilaNumbers);
    }
}
