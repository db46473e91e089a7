using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service SubStatus Service.
    /// </summary>
    internal interface IServiceSubStatusService
    {
        /// <summary>
        /// Gets all ServiceSubStatus.
        /// </summary>
        /// <param name="threeLetterLanguageCode">ThreeLetterLanguageCode.</param>
        /// <returns>Return all ServiceSubStatus on success.</returns>
        IList<IServiceSubStatus> GetAllServiceSubStatuses(string threeLetterLanguageCode);

        /// <summary>
        /// Gets the ServiceSubStatus.
        /// </summary>
        /// <param name="id">The ServiceSubStatus Id.</param>
        /// <param name="threeLetterLanguageCode">ThreeLetterLanguageCode.</param>
        /// <returns>Return ServiceSubStatus on success.</returns>
        IServiceSubStatus GetServiceSubStatus(Identifier<IServiceSubStatus> id, string threeLetterLanguageCode);

        /// <summary>
        /// AddUpdate ServiceSubStatusDownload.
        /// </summary>
        /// <param name="download">The ServiceSubStatus Download.</param>
        /// <returns>Return recall on success.</returns>
        long AddUpdateServiceServiceSubStatusDownload(Tuple<bool, bool, string, int, string> download);

        /// <summary>
        /// Add Or Update ServiceSubStatus Localization Download.
        /// </summary>
        /// <param name="download">The ServiceSubStatus Localization Download.</param>
        /// <returns>Return the Id.</returns>
        long AddUpdateServiceServiceSubStatusLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Deletes the ServiceSubStatus whose Code matches that provided.
        /// </summary>
        /// <param name="statusCode">The Code.</param>
        void DeleteServiceSubStatusByCode(string statusCode);

        /// <summary>
        /// Deletes the ServiceSubStatus  Localization whose Code and Language matches that provided.
        /// </summary>
        /// <param name="name">The ServiceSubStatus name.</param>
        /// <param name="threeLetterLanguageCode">The Three Letter Language Code.</param>
        void DeleteServiceSubStatusLocalization(string name, string threeLetterLanguageCode);
    }
}
