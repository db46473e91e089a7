/*
 * Stores and reads sales leads through the inherited CRUD service and adds list queries by lead
 * type id, assignment number and synchronization flag. Each query runs in its own data access
 * scope and is turned into a list before that scope is disposed. SaveWithAttachments points every
 * attachment back at its lead before saving.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SalesLeadService : CrudEntityService<ISalesLead>, ISalesLeadService
    {

        #region Public methods

        public SalesLeadService(IDataAccessComponent dac) : base(dac) { }

        public IEnumerable<ISalesLead> GetByType(Identifier<ISalesLeadType> id)
        {
            using (var dataAccess = Dac.Open())
            {
                // Compares the lead type's Id with the Id carried by the identifier, not the
                // identifier object itself.
                return dataAccess.Query<SalesLead>().Where(m => m.Type.Id == id.Id).ToList();
            }
        }

        public IEnumerable<ISalesLead> GetByAssignmentNumber(string assignmentnumber)
        {
            using (var dataAccess = Dac.Open())
            {
                return dataAccess.Query<SalesLead>().Where(m => m.AssignmentNumber == assignmentnumber).ToList();
            }
        }

        public IEnumerable<ISalesLead> GetBySynchronized(bool issynchronized)
        {
            using (var dataAccess = Dac.Open())
            {
                // Passing false returns the leads not yet marked as synchronized, true the ones
                // already marked.
                return dataAccess.Query<SalesLead>().Where(m => m.IsSynchronized == issynchronized).ToList();
            }
        }

        public long SaveWithAttachments(ISalesLead lead)
        {
            using (var dataAccess = Dac.Open())
            {
                // Each attachment's SalesLead reference is set to this lead before Save, so saved
                // attachments link to the lead being saved.
                lead.Attachments.ForEach(x => x.SalesLead = lead);
                return dataAccess.Save<ISalesLead>(lead);
            }
        }

        #endregion
    }
}
