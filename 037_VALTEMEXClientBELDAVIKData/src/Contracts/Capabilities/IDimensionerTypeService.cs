namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// The Dimensioner Types service interface.
    /// </summary>
    public interface IDimensionerTypeService
    {
        /// <summary>
        /// Gets a list of DimensionerTypes by currently selected language
        /// </summary>
        /// <returns>Returns DimensionerTypes</returns>
        IEnumerable<IDimensionerType> GetAllDimensionerType();

        /// <summary>
        /// Gets the Dimensioner type by the Dimensioner type code
        /// </summary>
        /// <param name="name">▶ The Dimensioner type code</param>
        /// <returns>Contract of Dimensioner type</returns>  
        IDimensionerType GetDimensionerTypeByType(string name);

        /// <summary>
        /// Add/Update a Dimensioner type to the local database.
        /// </summary>
        /// <param name="code">▶ The Dimensioner type code.</param>
        /// <returns>▲ The Id of the inserted Dimensioner type.</returns>
        long AddUpdateDimensionerTypeDownload(string code);

        /// <summary>
        /// Add or update the dimensioner type localization.
        /// </summary>
        /// <param name="download">▶ The Dimensioner type localization (TypeCode, ThreeLetterLanguageCode, Description).</param>
        /// <returns>▲ The Id of the inserted Dimensioner type localization.</returns>
        long AddUpdateDimensionerTypeLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets the dimensioner type based on the request.
        /// </summary>
        /// <param name="id">▶ The identifier of the dimensioner type.</param>
        /// <param name="threeLetterLanguageCode">▶ The three letter language code.</param>
        /// <returns>▲ The dimensioner type.</returns>
        IDimensionerType GetDimensionerType(long id, string threeLetterLanguageCode);

        /// <summary>
        /// Delete a Dimensioner type on the local database.
        /// </summary>
        /// <param name="code">▶ The Dimensioner type code.</param>
        void DeleteDimensionerType(string code);

        /// <summary>
        /// Deletes the Dimensioner type localization.
        /// </summary>
        /// <param name="code">▶ The Dimensioner type code.</param>
        /// <param name="threeLetterLanguageCode">▶ The three letter language code.</param>
        void DeleteDimensionerTypeLocalization(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Gets a list of Dimensioner types by currently selected language
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter language code to filter by.</param>
        /// <returns>▲ The list of Dimensioner types.</returns>
        IList<IDimensionerType> GetAllDimensionerType(string threeLetterLanguageCode);
    }
}
