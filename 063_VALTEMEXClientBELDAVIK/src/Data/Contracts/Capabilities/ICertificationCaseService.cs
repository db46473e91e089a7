/*
 * Declares certification-case storage: reads of all cases or only changed ones, an add-or-update
 * returning an int, a delete by int id, and a batch reset of the changed flag.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ICertificationCaseService
    {
        IEnumerable<ICertificationCase> GetAllCertificationCases();
        IEnumerable<ICertificationCase> GetChangedCertificationCases();
        int AddUpdateCertificationCase(ICertificationCase certificationCase);
        /// <summary>
        /// Takes long ids although add returns int and delete takes int; int converts to long
        /// implicitly, but going back needs an explicit cast.
        /// </summary>
        void ResetDataHasChangedFlag(IEnumerable<long> certificationCaseIds);
        void DeleteCertificationCase(int certificationCaseId);
    }
}
