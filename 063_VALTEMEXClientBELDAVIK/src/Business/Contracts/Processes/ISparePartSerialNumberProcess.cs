/*
 * Declares access to serial numbers recorded against spare parts. It covers the full list, a
 * single lookup, a per-part list by part number, a download-driven add/update from a two-string
 * tuple, and bulk removal.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface ISparePartSerialNumberProcess
    {
        IList<ISparePartSerialNumber> GetAllSparePartSerialNumbers();

        ISparePartSerialNumber GetSparePartSerialNumber(Identifier<ISparePartSerialNumber> id);

        /// <summary>
        /// Unlike most download members in these contracts, this one returns void rather than a
        /// long.
        /// </summary>
        void AddUpdateSparePartSerialNumberDownload(Tuple<string, string> download);

        IList<ISparePartSerialNumber> GetAllSerialNumbersForSparePart(string partNumber);

        void RemoveSerialNumbers(List<ISparePartSerialNumber> sparePartSerilaNumbers);
    }
}
