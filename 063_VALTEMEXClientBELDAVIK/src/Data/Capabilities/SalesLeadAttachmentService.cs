/*
 * Adds to the inherited create, read, update and delete operations a lookup of every attachment
 * whose sales lead matches a given identifier.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SalesLeadAttachmentService : CrudEntityService<ISalesLeadAttachment>, ISalesLeadAttachmentService
    {
        public SalesLeadAttachmentService(IDataAccessComponent dac) : base(dac)
        {
        }

        public IEnumerable<ISalesLeadAttachment> GetBySalesLead(Identifier<ISalesLead> id)
        {
            using (var session = Dac.Open())
            {
                // ToList runs the query before the session is disposed; a lead with no attachments
                // yields an empty list.
                return session.Query<SalesLeadAttachment>().Where(m=>m.SalesLead.Id == id.Id).ToList();
            }
        }
    }
}
