namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Instrument type service interface.
    /// </summary>
    public interface IInstrumentTypeService
    {
        /// <summary>
        /// Gets the list of instrument types.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The language code.</param>
        /// <returns>A list of instrument types.</returns>
        IList<IInstrumentType> GetAllInstrumentTypes(string threeLetterLanguageCode);

        /// <summary>
        /// Gets a instrument type by a specified identifier.
        /// </summary>
        /// <param name="id">▶ The instrument type identifier.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization three letter iso language code.</param>
        /// <returns>▲ The instrument type.</returns>
        IInstrumentType GetInstrumentType(Identifier<IInstrumentType> id, string threeLetterLanguageCode);

        /// <summary>
        /// Adds or updates a instrument type from a sync download.
        /// </summary>
        /// <param name="code">▶ The instrument type code.</param>
        /// <returns>▲ The instrument type identifier.</returns>
        long AddUpdateInstrumentTypeDownload(string code);

        /// <summary>
        /// Adds a update the instrument type localizations from a sync download.
        /// </summary>
        /// <param name="download">▶ The instrument type's information.</param>
        /// <returns>▲ The instrument type identifier.</returns>
        long AddUpdateInstrumentTypeLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets the instrument type by code.
        /// </summary>
        /// <param name="code">The instrument code.</param>
        /// <param name="threeLetterLanguageCode">The language code.</param>
        /// <returns>The instrument found by code.</returns>
        IInstrumentType GetInstrumentTypeByCode(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes an instrument type on the local database.
        /// </summary>
        /// <param name="code">The instrument type code</param>
        void DeleteInstrumentType(string code);

        /// <summary>
        /// Deletes the instrument type localization.
        /// </summary>
        /// <param name="code">▶ The instrument type code.</param>
        /// <param name="threeLetterLanguageCode">▶ The three letter language code.</param>
        void DeleteInstrumentTypeLocalization(string code, string threeLetterLanguageCode);
    }
}
