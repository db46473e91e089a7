/*
 * Assignment type operations: reads by id, by code or all for a three-letter language code, a
 * download upsert from a code string, a localization upsert from three strings, and deletes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(AssignmentTypeProcessContracts))]
    public interface IAssignmentTypeProcess
    {
        IList<IAssignmentType> GetAllAssignmentTypes(string threeLetterLanguageCode);

        IAssignmentType GetAssignmentType(Identifier<IAssignmentType> id, string threeLetterLanguageCode);

        long AddUpdateAssignmentTypeDownload(string code);

        long AddUpdateAssignmentTypeLocalizationDownload(Tuple<string, string, string> download);

        IAssignmentType GetAssignmentTypeByCode(string code, string threeLetterLanguageCode);

        void DeleteAssignmentType(string code);

        /// <summary>
        /// Removes one language's localization, whereas DeleteAssignmentType takes the code alone.
        /// </summary>
        void DeleteAssignmentTypeLocalization(string code, string threeLetterLanguageCode);
    }
}
