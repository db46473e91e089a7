using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines required method signatures for reading and writing an SparePart entity from/to
    /// platform persistent storage.
    /// </summary>
    internal interface ISparePartService
    {
        /// <summary>
        /// Gets all SpareParts from persistent storage.
        /// </summary>
        /// <param name="twoLetterLanguageCode">The two letter language code for the Spare Part.</param>
        /// <returns>All SpareParts from persistent storage.</returns>
        IEnumerable<ISparePart> GetAllSpareParts(string twoLetterLanguageCode);

        /// <summary>
        /// Gets a SparePart from persistent storage.
        /// </summary>
        /// <param name="id">Identifier of the SparePart to retrieve.</param>
        /// <param name="twoLetterLanguageCode">The two letter language code for the Spare Part.</param>
        /// <returns>Returns a SparePart from persistent storage.</returns>
        ISparePart GetSparePart(Identifier<ISparePart> id, string twoLetterLanguageCode);

        /// <summary>
        /// Adds or Updates the SparePart localization download.
        /// </summary>
        /// <param name="download">The SparePart localization download.</param>
        /// <returns>Returns 0 if success else -1.</returns>
        long AddUpdateSparePartLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets SparePart using the PartNumber.
        /// </summary>
        /// <param name="partnumber">The partnumber.</param>
        /// <param name="twoLetterLanguageCode">The two letter language code.</param>
        /// <returns>The SparePart.</returns>
        ISparePart GetSparePartByPartNumber(string partnumber, string twoLetterLanguageCode);

        /// <summary>
        /// Gets the spare parts like part number.
        /// </summary>
        /// <param name="partNumber">The part number.</param>
        /// <param name="twoLetterLanguageCode">The two letter language code.</param>
        /// <returns>The spare parts.</returns>
        IEnumerable<ISparePart> GetSparePartsLikePartNumber(string partNumber, string twoLetterLanguageCode);

        /// <summary>
        /// Gets the spare parts like description.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="twoLetterLanguageCode">The two letter language code.</param>
        /// <returns>The spare parts.</returns>
        IEnumerable<ISparePart> GetSparePartsLikeDescription(string description, string twoLetterLanguageCode);

        /// <summary>
        /// Gets the spare parts like part number or description.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="twoLetterLanguageCode">The two letter language code.</param>
        /// <returns>The spare parts.</returns>
        IEnumerable<ISparePart> GetSparePartsFiltered(string description, string twoLetterLanguageCode);

        /// <summary>
        /// Deletes the SparePart whose PartNumber matches that provided.
        /// </summary>
        /// <param name="partNumber">The PartNumber.</param>
        void DeleteSparePart(string partNumber);

        /// <summary>
        /// Deletes the SparePart Localization whose Code and Language matches that provided.
        /// </summary>
        /// <param name="code">The SparePart Code.</param>
        /// <param name="twoLetterLanguageCode">The Two Letter Language Code.</param>
        void DeleteSparePartLocalization(string code, string twoLetterLanguageCode);
    }
}
