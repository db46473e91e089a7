/*
 * Builds DataTables for SQL Server table-valued parameters, then either binds them to an
 * NHibernate query or wraps them in an IParameter. Each list has a static UserDefinedTableType
 * named after its database table type, shared by all calls. Every table builder accepts a null
 * sequence and yields an empty table, removes duplicates with Distinct and, for strings and row
 * objects, skips nulls. Table-valued parameters are matched by column position, so the order of
 * the Columns.Add calls must follow the database type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate;
using NHibernate.Type;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    public static class StructuredExtensions
    {
        /// <summary>
        /// Created once and reused for every query that passes this table type.
        /// </summary>
        private static readonly UserDefinedTableType intListStructure = new UserDefinedTableType("IntList");
        private static readonly UserDefinedTableType nVarcharListStructure = new UserDefinedTableType("NVarcharList");
        private static readonly UserDefinedTableType reportElementListStructure = new UserDefinedTableType("ReportElementList");
        private static readonly UserDefinedTableType serviceTerritoryProviderStructure = new UserDefinedTableType("ServiceTerritoryProviderList");
        private static readonly UserDefinedTableType evnovikSequenceNumberDataStructure = new UserDefinedTableType("EvnovikSequenceNumberDataList");
        private static readonly UserDefinedTableType evnovikDataUpdateTrackingStructure = new UserDefinedTableType("EvnovikDataUpdateTrackingList");
 

        public static IQuery SetIntListParameter(this IQuery query, string name, IEnumerable<int> ids)
        {
            var dataTable = new DataTable("IntList");
            // A column added without a type defaults to string, so each id is stored as its text.
            dataTable.Columns.Add("Id");
            if (ids != null)
            {
                // Distinct drops repeats, so ids 3, 3, 5 give two rows: 3 and 5.
                foreach (var id in ids.Distinct())
                {
                    dataTable.Rows.Add(id);
                }
            }

            return query.SetParameter(name, dataTable, intListStructure);
        }

        public static IQuery SetNVarcharListParameter(this IQuery query, string name, IEnumerable<string> values)
        {
            var dataTable = new DataTable("NVarcharList");
            dataTable.Columns.Add("Value");
            if (values != null)
            {
                // Duplicates are compared by ordinal string equality, and null entries are dropped
                // after Distinct.
                foreach (var value in values.Distinct().Where(x => x != null))
                {
                    dataTable.Rows.Add(value);
                }
            }

            return query.SetParameter(name, dataTable, nVarcharListStructure);
        }

        public static IQuery SetReportElementListParameter(this IQuery query, string name, IEnumerable<ReportElementType> values)
        {
            var dataTable = new DataTable("ReportElementList");
            dataTable.Columns.Add("AreaCode");
            dataTable.Columns.Add("AreaName");
            dataTable.Columns.Add("GroupCode");
            dataTable.Columns.Add("GroupName");
            dataTable.Columns.Add("FieldCode");
            dataTable.Columns.Add("FieldName");
            dataTable.Columns.Add("FieldValue");
            dataTable.Columns.Add("FileName");
            if (values != null)
            {
                // The row class has no Equals override, so Distinct removes only repeats of the
                // same instance; two separate objects with equal fields both become rows.
                foreach (var value in values.Distinct().Where(x => x != null))
                {
                    // Values are passed in the same order as the columns above.
                    dataTable.Rows.Add(value.AreaCode, value.AreaName, value.GroupCode, value.GroupName, value.FieldCode, value.FieldName, value.FieldValue, value.FileName);
                }
            }

            return query.SetParameter(name, dataTable, reportElementListStructure);
        }

        public static IQuery SetServiceTerritoryProviderListParameter(this IQuery query, string name, IEnumerable<ServiceTerritoryProvider> values)
        {
            // Shares the table builder with GetServiceTerritoryProviderListParameter, so both
            // paths produce identical rows.
            var dataTable = GetServiceTerritoryProviderListTable(values);

            return query.SetParameter(name, dataTable, serviceTerritoryProviderStructure);
        }

        public static IParameter GetServiceTerritoryProviderListParameter(string name, IEnumerable<ServiceTerritoryProvider> values)
        {
            var dataTable = GetServiceTerritoryProviderListTable(values);

            // Carries the table type in Type so that NamedQuery binds the parameter with that
            // structure.
            return new SqlParameter() { ParameterName = name, Value = dataTable, Type = serviceTerritoryProviderStructure };
        }

        private static DataTable GetServiceTerritoryProviderListTable(IEnumerable<ServiceTerritoryProvider> values)
        {
            var dataTable = new DataTable("ServiceTerritoryAndProviderList");
            dataTable.Columns.Add("Territory");
            dataTable.Columns.Add("ProviderNumber");
            // Added without a type, so SequenceNumber is stored as string text, with 7 becoming
            // "7".
            dataTable.Columns.Add("SequenceNumber");
            if (values != null)
            {
                foreach (var value in values.Distinct().Where(x => x != null))
                {
                    dataTable.Rows.Add(value.Territory, value.ProviderNumber, value.SequenceNumber);
                }
            }
            return dataTable;
        }

        public static IQuery SetEvnovikSequenceNumberDataListParameter(this IQuery query, string name, IEnumerable<EvnovikSequenceNumberData> values)
        {
            var dataTable = GetEvnovikSequenceNumberDataListTable(values);

            return query.SetParameter(name, dataTable, evnovikSequenceNumberDataStructure);
        }

        public static IParameter GetEvnovikSequenceNumberDataListParameter(string name, IEnumerable<EvnovikSequenceNumberData> values)
        {
            var dataTable = GetEvnovikSequenceNumberDataListTable(values);

            return new SqlParameter() { ParameterName = name, Value = dataTable, Type = evnovikSequenceNumberDataStructure };
        }

        private static DataTable GetEvnovikSequenceNumberDataListTable(IEnumerable<EvnovikSequenceNumberData> values)
        {
            var dataTable = new DataTable("EvnovikSequenceNumberDataListTable");
            dataTable.Columns.Add("CustomerLocationNumber");
            // Untyped like the other list columns, so the int sequence number is held as text.
            dataTable.Columns.Add("SequenceNumber");
            if (values != null)
            {
                foreach (var value in values.Distinct().Where(x => x != null))
                {
                    dataTable.Rows.Add(value.CustomerLocationNumber, value.SequenceNumber);
                }
            }
            return dataTable;
        }

        public static IQuery SetEvnovikDataUpdateTrackingListParameter(this IQuery query, string name, IEnumerable<EvnovikDataUpdateTrackingType> values)
        {
            var dataTable = GetEvnovikDataUpdateTrackingListTable(values);

            return query.SetParameter(name, dataTable, evnovikDataUpdateTrackingStructure);
        }

        public static IParameter GetEvnovikDataUpdateTrackingListParameter(string name, IEnumerable<EvnovikDataUpdateTrackingType> values)
        {
            var dataTable = GetEvnovikDataUpdateTrackingListTable(values);

            return new SqlParameter() { ParameterName = name, Value = dataTable, Type = evnovikDataUpdateTrackingStructure };
        }

        private static DataTable GetEvnovikDataUpdateTrackingListTable(IEnumerable<EvnovikDataUpdateTrackingType> values)
        {
            var dataTable = new DataTable("EvnovikDataUpdateTrackingListTable");
            dataTable.Columns.Add("CustomerLocationNumber");
            dataTable.Columns.Add("DataType");
            // Unlike the other tables, these two columns are typed, so SequenceNumber stays int
            // and TimeStamp stays DateTime.
            dataTable.Columns.Add("SequenceNumber", typeof(int));
            dataTable.Columns.Add("TimeStamp", typeof(DateTime));
            if (values != null)
            {
                foreach (var value in values.Distinct().Where(x => x != null))
                {
                    dataTable.Rows.Add(value.CustomerLocationNumber, value.DataType, value.SequenceNumber, value.TimeStamp);
                }
            }
            return dataTable;
        }

    }
}
