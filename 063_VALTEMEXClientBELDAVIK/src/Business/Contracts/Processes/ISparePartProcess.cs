/*
 * Declares the spare-part catalogue contract. Lookups by identifier, exact part number, or
 * part-number and description matches take a two-letter language code, not the three-letter code
 * used elsewhere in these contracts. Download members add, update and delete parts and
 * localizations, and further queries return SparePartContract lists.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Core;

    public interface ISparePartProcess
    {
        IList<ISparePart> GetAllSpareParts(string twoLetterLanguageCode);

        ISparePart GetSparePart(Identifier<ISparePart> id, string twoLetterLanguageCode);

        /// <summary>
        /// Unlike the other downloads here, the base record arrives as separate parameters rather
        /// than as a tuple.
        /// </summary>
        long AddUpdateSparePartDownload(string code, string uom, bool recommendedCarry, bool isSerialized, bool isNLag);

        long AddUpdateSparePartLocalizationDownload(Tuple<string, string, string> download);

        ISparePart GetSparePartByPartNumber(string partnumber, string twoLetterLanguageCode);

        IList<ISparePart> GetSparePartsLikePartNumber(string partNumber, string twoLetterLanguageCode);

        IList<ISparePart> GetSparePartsLikeDescription(string description, string twoLetterLanguageCode);

        IList<ISparePart> GetSparePartsFiltered(string description, string twoLetterLanguageCode);

        void DeleteSparePart(string partNumber);

        void DeleteSparePartLocalization(string code, string twoLetterLanguageCode);

        /// <summary>
        /// max defaults to int.MaxValue, so omitting it leaves the count unbounded by this
        /// parameter; GetFilteredSpareParts has no default, so callers must pass a limit.
        /// </summary>
        IList<SparePartContract> GetAvailableParts(string twoLetterLanguageCode, int max = int.MaxValue);

        /// <summary>
        /// quantity is nullable, so callers may pass null for it.
        /// </summary>
        void AddSparePartsInformationInLocation(string partNumber, int? quantity, string uom, bool recCarry);

        IList<SparePartContract> GetFilteredSpareParts(string twoLetterLanguageCode, string phraseToFind, int max);
    }
}
