using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    ///  Interface for InstrumentType representation processes
    /// </summary>
    public interface IInstrumentTypeProcess
    {
        /// <summary>
        /// Gets all the InstrumentTypes
        /// </summary>
        /// <returns>A list of InstrumentType</returns>
        IList<IInstrumentType> GetAllInstrumentTypes(string threeLetterLanguageCode);

        /// <summary>
        /// Gets a Instrument Type that has the given id.
        /// </summary>
        /// <param name="id">The id to filter on.</param>
        /// <param name="threeLetterLanguageCode">The desired language.</param>
        /// <returns>The database item with the given id.</returns>
        IInstrumentType GetInstrumentType(Identifier<IInstrumentType> id, string threeLetterLanguageCode);

        /// <summary>
        /// Add or update an instrument type from the sync action.
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        long AddUpdateInstrumentTypeDownload(string code);

        /// <summary>
        /// Add or update an instrument type localization from the sync action.
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateInstrumentTypeLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets a Instrument Type that has the given code.
        /// </summary>
        /// <param name="code">The code to filter on.</param>
        /// <param name="threeLetterLanguageCode">The desired language.</param>
        /// <returns>The database item with the given code.</returns>
        IInstrumentType GetInstrumentTypeByCode(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Delete an instrument type
        /// </summary>
        /// <param name="code"></param>
        void DeleteInstrumentType(string code);

        /// <summary>
        /// Delete an instrument type localization
        /// </summary>
        /// <param name="code"></param>
        /// <param name="threeLetterLanguageCode"></param>
        void DeleteInstrumentTypeLocalization(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Gets an instrument type range type from the instrument type
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        Tuple<IInstrumentType, int> GetInstrumentTypeByRangeType(IRangeType range);
    }
}
