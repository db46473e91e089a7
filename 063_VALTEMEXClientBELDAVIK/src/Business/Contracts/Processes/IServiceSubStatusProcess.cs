/*
 * Declares service sub-status operations: reads localized by three-letter language code,
 * download-side add/update of a status and of its localization from tuples, deletion by status
 * code, and deletion of a localization by name and language code.
 */
using VALTEMEX.Core;
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IServiceSubStatusProcess
    {
        IList<IServiceSubStatus> GetAllServiceSubStatuses(string threeLetterLanguageCode);
        IServiceSubStatus GetServiceSubStatus(Identifier<IServiceSubStatus> id, string threeLetterLanguageCode);
        long AddUpdateServiceServiceSubStatusLocalizationDownload(Tuple<string, string, String> download);
        /// <summary>
        /// The status tuple holds its values in the order bool, bool, string, int, string.
        /// </summary>
        long AddUpdateServiceServiceSubStatusDownload(Tuple<bool, bool, string, int, string> download);
        void DeleteServiceSubStatusByCode(string statusCode);

        void DeleteServiceSubStatusLocalization(string name, string threeLetterLanguageCode);
    }
}
