using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service SubType Service.
    /// </summary>
    internal interface IServiceSubTypeService
    {
        /// <summary>
        /// Gets all ServiceSubType.
        /// </summary>
        /// <param name="threeLetterLanguageCode">ThreeLetterLanguageCode.</param>
        /// <returns>Return all ServiceSubType on success.</returns>
        IList<IServiceSubType> GetAllServiceSubTypes(string threeLetterLanguageCode);

        /// <summary>
        /// Gets the ServiceSubType.
        /// </summary>
        /// <param name="id">The ServiceSubType Id.</param>
        /// <param name="threeLetterLanguageCode">ThreeLetterLanguageCode.</param>
        /// <returns>Return ServiceSubType on success.</returns>
        IServiceSubType GetServiceSubType(Identifier<IServiceSubType> id, string threeLetterLanguageCode);

        /// <summary>
        /// AddUpdate ServiceSubTypeDownload.
        /// </summary>
        /// <param name="download">The ServiceSubType Download.</param>
        /// <returns>Return 1 on success.</returns>
        long AddUpdateServiceSubTypeDownload(Tuple<string, bool, int, bool, bool> download);

        /// <summary>
        /// Add Or Update SSType Localization Download.
        /// </summary>
        /// <param name="download">The SSType Localization Download.</param>
        /// <returns>Return the Id.</returns>
        long AddUpdateServiceSubTypeLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets the ServiceSubType By Code.
        /// </summary>
        /// <param name="code">The ServiceSubType Code.</param>
        /// <param name="threeLetterLanguageCode">ThreeLetterLanguageCode.</param>
        /// <returns>Return ServiceSubType By Code on success.</returns>
        IServiceSubType GetServiceSubTypeByCode(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes the ServiceSubType.
        /// </summary>
        /// <param name="code">The Code.</param>
        void DeleteServiceSubType(string code);

        /// <summary>
        /// Deletes the ServiceSubType Localization whose Code and Language matches that provided.
        /// </summary>
        /// <param name="code">The ServiceSubType Code.</param>
        /// <param name="threeLetterLanguageCode">The Three Letter Language Code.</param>
        void DeleteServiceSubTypeLocalization(string code, string threeLetterLanguageCode);
    }
}
