/*
 * Operations on contact changes: list, get by id, add or update, list those not yet synced, and
 * mark them synced by assignment number.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;
    using System.Collections.Generic;

    #endregion

    public interface IContactChangeProcess
    {
        #region ContactChange...

        IList<IContactChange> GetAllContactChanges();

        IContactChange GetContactChange(Identifier<IContactChange> id);

        IContactChange AddUpdateContactChange(IContactChange change);

        IList<IContactChange> GetNotSyncedContactChanges();

        /// <summary>
        /// Marks by assignment numbers, not by change ids.
        /// </summary>
        void MarkContactChangeAsSynced(IList<string> assignmentNumbers);

        #endregion ContactChange...
    }
}
