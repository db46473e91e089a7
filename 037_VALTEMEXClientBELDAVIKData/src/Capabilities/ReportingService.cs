/*
 * Moves report elements between the program and the database through raw SQL EXEC statements on
 * the underlying NHibernate session, not through mapped entities. ReportElementContract and
 * ReportElementType carry the same eight fields and are copied field for field in both directions.
 * Saving sends the whole set as one list parameter, and reading changed elements maps result
 * columns onto ReportElementType by alias. ClearSyncFlags runs a third procedure with no
 * arguments.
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
    public class ReportingService : IReportingService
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
                var query = dataAccess.Session.CreateSQLQuery("EXEC SaveReportElements @ReportElements = :ReportElements");

                // The elements are bound as one parameter named ReportElements through
                // SetReportElementListParameter, which matches the :ReportElements placeholder in
                // the SQL text.
                query.SetReportElementListParameter("ReportElements", reportElements.Select(x => new ReportElementType
                {
                    AreaName = x.AreaName,
                    AreaCode = x.AreaCode,
                    FieldCode = x.FieldCode,
                    FieldName = x.FieldName,
                    FieldValue = x.FieldValue,
                    FileName = x.FileName,
                    GroupCode = x.GroupCode,
                    GroupName = x.GroupName
                }));

                query.ExecuteUpdate();
            }
        }

        public IEnumerable<ReportElementContract> GetChangedReportElements()
        {
            using (var dataAccess = _dac.Open())
            {
                var changedReportElements = dataAccess.Session.CreateSQLQuery("EXEC GetAllChangedReportinElements");
                // AliasToBean sets ReportElementType properties from result columns by name, so
                // the procedure's column names must match the property names.
                changedReportElements.SetResultTransformer(Transformers.AliasToBean<ReportElementType>());

                // List has already fetched the rows, so the lazy projection to contracts runs over
                // in-memory objects even after the scope is disposed.
                return changedReportElements.List<ReportElementType>().Select(x => new ReportElementContract
                {
                    AreaName = x.AreaName,
                    AreaCode = x.AreaCode,
                    FieldCode = x.FieldCode,
                    FieldName = x.FieldName,
                    FieldValue = x.FieldValue,
                    FileName = x.FileName,
                    GroupCode = x.GroupCode,
                    GroupName = x.GroupName
                });
            }
        }

        public void ClearSyncFlags()
        {
            using (var dataAccess = _dac.Open())
            {
                var query = dataAccess.Session.CreateSQLQuery("EXEC ClearSyncFlags");

                query.ExecuteUpdate();
            }
        }
    }
}
