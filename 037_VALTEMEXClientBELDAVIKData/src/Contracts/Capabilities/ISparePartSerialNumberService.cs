/*
 * Declares reads, sync writes and removal for spare part serial numbers, with lookup by part
 * number.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SparePartSerialNumber entity
	/// </summary>
	public interface ISparePartSerialNumberService
	{
		IList<ISparePartSerialNumber> GetAllSparePartSerialNumbers();

		ISparePartSerialNumber GetSparePartSerialNumber(Identifier<ISparePartSerialNumber> id);

		/// <summary>
		/// Returns nothing, unlike the other download writes here, which return a long.
		/// </summary>
		void AddUpdateSparePartSerialNumberDownload(Tuple<string /*PartNumber*/, string /*SerialNumber*/> download);

        IList<ISparePartSerialNumber> GetAllSerialNumbersForSparePart(string partNumber);

        /// <summary>
        /// Takes a concrete List of entities, so a caller holding another IList must copy it first.
        /// </summary>
        void RemoveSerialNumbers(List<ISparePartSerialNumber> sparePartSerilaNumbers);
    }
}
