/*
 * Queries and saves sales leads on top of the generic CRUD base, filtering by type, assignment
 * number or sync flag. Each query opens its own session and fills a list with ToList before the
 * session is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class SalesLeadService : CrudEntityService<ISalesLead>, ISalesLeadService
    {
        public SalesLeadService(IDataAccessComponent dac)
            : base(dac)
        { }

        public IEnumerable<ISalesLead> GetByType(Identifier<ISalesLeadType> id)
        {
            using (var da = Dac.Open())
            {
                // Only the Id inside the identifier is compared, against the Id of each lead's
                // type.
                return da.Query<SalesLead>().Where(m => m.Type.Id == id.Id).ToList();
            }
        }

        public IEnumerable<ISalesLead> GetByAssignmentNumber(string assignmentnumber)
        {
            using (var da = Dac.Open())
            {
                return da.Query<SalesLead>().Where(m => m.AssignmentNumber == assignmentnumber).ToList();
            }
        }

        public IEnumerable<ISalesLead> GetBySynchronized(bool issynchronized)
        {
            using (var da = Dac.Open())
            {
                return da.Query<SalesLead>().Where(m => m.IsSynchronized == issynchronized).ToList();
            }
        }

        public long SaveWithAttachments(ISalesLead lead)
        {
            using (var da = Dac.Open())
            {
                // Every attachment gets its SalesLead reference set to this lead first, so each
                // one refers to it when da.Save(lead) runs.
                lead.Attachments.ForEach(x => { x.SalesLead = lead; });
                return da.Save(lead);
            }
        }
    }
}
