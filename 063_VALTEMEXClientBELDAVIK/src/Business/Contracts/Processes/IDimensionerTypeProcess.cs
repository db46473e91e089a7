using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    ///  Interface for DimensionerType representation processes
    /// </summary>
    public interface IDimensionerTypeProcess
    {
        /// <summary>
        /// Gets all the DimensionerTypes
        /// </summary>
        /// <returns>A list of DimensionerType</returns>
        IEnumerable<IDimensionerType> GetAllDimensionerType();

        /// <summary>
        /// Gets the DimensionerType Type
        /// </summary>
        /// <param name="type">The type of the DimensionerType</param>
        /// <returns>The DimensionerType Type that has the given Type</returns>
        IDimensionerType GetDimensionerTypeByType(string type);

        /// <summary>
        /// Add or update a dimensionertype from the download file.
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        long AddUpdateDimensionerTypeDownload(string code);

        /// <summary>
        /// Add or update a dimensionertype localization from the download file.
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateDimensionerTypeLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets a dimensioner type.
        /// </summary>
        /// <param name="id">The dimensioner type id.</param>
        /// <param name="threeLetterLanguageCode">The desired language.</param>
        /// <returns>A fully hydrated dimensioner type if one exists for the given id and language.</returns>
        IDimensionerType GetDimensionerType(long id, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes the given dimensioner type.
        /// Will not delete any dimensioner types in use by clients.
        /// </summary>
        /// <param name="code">The code of the dimensioner type to be removed.</param>
        void DeleteDimensionerType(string code);

        /// <summary>
        /// Deletes the given dimensioner type localziation.
        /// Will not delete any dimensioner types in use by clients.
        /// </summary>
        /// <param name="code">The code of the dimensioner type whose localization is to be removed.</param>
        /// <param name="threeLetterLanguageCode">The language of the localization.</param>
        void DeleteDimensionerTypeLocalization(string code, string threeLetterLanguageCode);
    }
}
