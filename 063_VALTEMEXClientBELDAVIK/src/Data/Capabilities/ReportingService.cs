/*
 * Moves report elements between the application and the database through three stored procedures,
 * run as raw SQL on the NHibernate session. Saving maps each ReportElementContract to a
 * ReportElementType and passes the whole set as one list parameter. Reading changed elements maps
 * the procedure's rows back to contracts field by field, and clearing resets the sync flags. The
 * same eight fields are copied in both directions, so a field added to one mapping must be added
 * to the other.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;
using NHibernate.Transform;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ReportingService : IReportingService
    {
        private readonly IDataAccessComponent _dac;
        public ReportingService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public void SaveReportElements(IEnumerable<ReportElementContract> reportElements)
        {
            using (var dataAccess = _dac.Open())
            {
                // The procedure runs once for the whole batch, however many elements there are.
                dataAccess.Session.CreateSQLQuery("EXEC SaveReportElements @ReportElements = :ReportElements")
                    .SetReportElementListParameter("ReportElements", reportElements.Select(x => new ReportElementType
                    {
                        AreaName = x.AreaName,
                        AreaCode = x.AreaCode,
                        FieldCode = x.FieldCode,
                        FieldName = x.FieldName,
                        FieldValue = x.FieldValue,
                        FileName = x.FileName,
                        GroupName = x.GroupName,
                        GroupCode = x.GroupCode
                    })).ExecuteUpdate();
            }
        }

        public IEnumerable<ReportElementContract> GetChangedReportElements()
        {
            using (var dataAccess = _dac.Open())
            {
                // AliasToBean fills ReportElementType properties from result columns of the same
                // alias name. List runs the procedure while the session is open, and the Select
                // that follows works on the loaded rows, so enumerating the result after the using
                // block needs no database call.
                return dataAccess.Session.CreateSQLQuery("EXEC GetAllChangedReportinElements")
                        .SetResultTransformer(Transformers.AliasToBean<ReportElementType>())
                        .List<ReportElementType>().Select(x => new ReportElementContract
                        {
                            AreaName = x.AreaName,
                            AreaCode = x.AreaCode,
                            FieldCode = x.FieldCode,
                            FieldName = x.FieldName,
                            FieldValue = x.FieldValue,
                            FileName = x.FileName,
                            GroupName = x.GroupName,
                            GroupCode = x.GroupCode
                        });
            }
        }

        public void ClearSyncFlags()
        {
            using (var dataAccess = _dac.Open())
            {
                dataAccess.Session.CreateSQLQuery("EXEC ClearSyncFlags").ExecuteUpdate();
            }
        }
    }
}
