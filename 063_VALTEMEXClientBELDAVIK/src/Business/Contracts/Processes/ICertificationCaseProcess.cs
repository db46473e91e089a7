/*
 * Operations on certification cases: list all with optional equipment loading, list changed ones,
 * add or update, clear the changed flag for given ids, and delete.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using System.Collections.Generic;

    #endregion

    public interface ICertificationCaseProcess
    {
        #region User...

        IEnumerable<ICertificationCase> GetAllCertificationCases(bool loadEquipment);

        IEnumerable<ICertificationCase> GetChangedCertificationCases();

        /// <summary>
        /// Takes the concrete CertificationCase class but returns the interface.
        /// </summary>
        ICertificationCase AddUpdateCertificationCase(CertificationCase certificationCase);

        void ResetDataHasChangedFlag(IEnumerable<long> certificationCaseIds);

        /// <summary>
        /// Takes an int id, while ResetDataHasChangedFlag takes long ids.
        /// </summary>
        void DeleteCertificationCase(int certificationCaseId);

        #endregion User...
    }
}
