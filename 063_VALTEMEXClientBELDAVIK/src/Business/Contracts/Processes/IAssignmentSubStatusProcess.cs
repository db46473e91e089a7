namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Only read access is exposed; there is no add, update or delete here.
    /// </summary>
    public interface IAssignmentSubStatusProcess
    {
        #region AssignmentSubStatus...

        /// <summary>
        /// This method only returns assignments sub statuses, as synced from SAP
        /// Service sub statuses will still be returned from MyTVP
        /// If IsResolution is calculated, this will also concatenate the Zcodes (Possible values IS NULL, 'PASS','FAIL','SA FAIL')
        /// </summary>
        /// <returns></returns>
        IList<IAssignmentSubStatus> GetAllAssignmentSubStatuses();

        #endregion AssignmentSubStatus...
    }
}
