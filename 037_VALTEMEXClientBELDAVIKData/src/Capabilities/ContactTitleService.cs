/*
 * Wraps contact-title storage, with each call opening its own scope from the injected data access
 * component, so no session is shared between calls. Deletion and listing use LINQ queries on the
 * ContactTitle entity, while adds and updates from downloads go through a stored procedure that
 * returns a long.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class ContactTitleService : IContactTitleService
    {
        private readonly IDataAccessComponent _dac;

        public ContactTitleService(IDataAccessComponent dac)
        {
            // The null check runs at construction, so a missing component fails here rather than
            // on the first call.
            if (dac == null)
            {
                throw new ArgumentNullException("dac");
            }

            _dac = dac;
        }

        public void DeleteContactTitle(string code)
        {
            using (var dac = _dac.Open())
            {
                // SingleOrDefault throws if more than one row has this code, and no match leaves
                // nothing to delete.
                var ContactTitle = dac.Query<ContactTitle>().SingleOrDefault(ct => ct.ContactTitleCode == code);

                if (ContactTitle != null)
                {
                    dac.Delete(ContactTitle);
                }
            }
        }

        public long AddUpdateContactTitleDownload(string code, string text, bool isSuffix)
        {
            using (var dac = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    dac.GetParameter("ContactTitleCode", code),
                    dac.GetParameter("ContactTitleText", text),
                    dac.GetParameter("IsSuffix", isSuffix)
                };

                // The procedure name carries the EVNOVIK_ prefix, unlike the other download
                // procedures.
                return dac.ExecuteScalar<long>("EVNOVIK_AddUpdateContactTitleDownload", parameters);
            }
        }


        public IEnumerable<IContactTitle> GetAllContactTitles()
        {
            using (var dac = _dac.Open())
            {
                // ToList runs the query before the scope is disposed, and Cast then only retypes
                // the loaded list.
                return dac.Query<ContactTitle>().ToList().Cast<IContactTitle>();
            }
        }

    }
}
