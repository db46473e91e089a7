/*
 * Reads and stores contact changes that come from downloads, together with their attached
 * functions. The download save wires each function back to its parent change before saving the
 * whole graph. A change is reported as not synced when it has been matched but not yet uploaded.
 * Changes can also be looked up by id or by assignment number.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VALTEMEX.Core;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Data.Entities;

    using VALTEMEX.Data.Core;

    internal class ContactChangeService : IContactChangeService
    {
        private readonly IDataAccessComponent _dac;

        #region Constructors
        public ContactChangeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        #endregion;

        #region IContactChangeService Members
        public IList<IContactChange> GetAllContactChanges()
        {
            using (var dataAccess = _dac.Open())
                return dataAccess.Query<ContactChange>().Select(m => m)
                   .ToList().Cast<IContactChange>().ToList();
        }

        public IContactChange GetContactChange(Identifier<IContactChange> id)
        {
            using (var dataAccess = _dac.Open())
                return dataAccess.Read<ContactChange>(id.Id);
        }

        /// <summary>
        /// Adds the update contact change download.
        /// </summary>
        /// <param name="change">The change.</param>
        /// <returns></returns>
        public IContactChange AddUpdateContactChangeDownload(IContactChange change)
        {
            using (var dataAccess = _dac.Open())
            {
                // Each function gets its Change back-reference set to this change before the save,
                // so they are stored linked to it. A null or empty Functions list skips this step.
                if (change.Functions != null && change.Functions.Count > 0)
                    change.Functions.ForEach(y => y.Change = change);

               // The given instance is saved and returned as is, with no lookup for an existing
               // row.
               dataAccess.Save(change);

                return change;
            }
        }

        public IList<IContactChange> GetNotSyncedContactChanges()
        {
            using (var dataAccess = _dac.Open())
            {
                // Both conditions must hold: unmatched changes are left out even if they have not
                // been uploaded.
                return dataAccess.Query<ContactChange>().Select(m => m)
                    .Where(g => g.IsUploaded == false && g.IsMatched == true).ToList().Cast<IContactChange>().ToList();
            }
        }

        public IContactChange GetContactChangeForAssignment(string assignmentId)
        {
            using (var dataAccess = _dac.Open())
            {
                // Every change with that assignment number is loaded, and the first is returned,
                // or null when there is none.
                return
                    dataAccess.Query<ContactChange>().Where(m => m.AssignmentNumber.Equals(assignmentId)).ToList().Cast
                        <IContactChange>().FirstOrDefault();
            }
        }
        #endregion
    }
}
