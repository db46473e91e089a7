// Stand-in for Crystal Reports' CrystalDecisions.CrystalReports.Engine: a report document that loads a template
// path, binds the data set handed to it, takes parameter values and "exports" by writing the bound data as XML
// (Crystal's own renderer is not served, so no PDF/RPT/XLS layout is produced). Printing does nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>A report: a template file, its data and its parameter values.</summary>
    public class ReportDocument : Component
    {
        private readonly Dictionary<string, object> _parameterValues = new Dictionary<string, object>();
        private bool _isLoaded;

        public ReportDocument()
        {
            Database = new Database(this);
            Subreports = new Subreports();
            DataDefinition = new DataDefinition();
            ReportDefinition = new ReportDefinition();
            PrintOptions = new PrintOptions();
        }

        /// <summary>The template file the report was loaded from.</summary>
        public string FileName { get; private set; }

        public bool IsLoaded => _isLoaded;

        public Database Database { get; }

        public Subreports Subreports { get; }

        public DataDefinition DataDefinition { get; }

        public ReportDefinition ReportDefinition { get; }

        public PrintOptions PrintOptions { get; }

        /// <summary>The data set bound last (through SetDataSource or a table of Database).</summary>
        public DataSet DataSource { get; private set; }

        /// <summary>The parameter values set so far, by name.</summary>
        public IDictionary<string, object> ParameterValues => _parameterValues;

        /// <summary>Loads a template; a missing file fails as Crystal's loader does.</summary>
        public virtual void Load(string filename)
        {
            if (!File.Exists(filename))
                throw new LoadSaveReportException($"Load report failed: '{filename}' was not found.");

            FileName = filename;
            _isLoaded = true;
            Database.Tables.EnsureOneTable();
        }

        public virtual void SetDataSource(DataSet dataSet)
        {
            DataSource = dataSet;
        }

        internal void Bind(DataSet dataSet) => DataSource = dataSet;

        public virtual void SetParameterValue(string name, object value)
        {
            _parameterValues[name] = value;
        }

        /// <summary>Writes the report's data (as XML, with its schema) to a stream.</summary>
        public virtual Stream ExportToStream(ExportFormatType formatType)
        {
            var stream = new MemoryStream();
            var data = DataSource ?? new DataSet();
            data.WriteXml(stream, XmlWriteMode.WriteSchema);
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        public virtual void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            using (var input = ExportToStream(formatType))
            using (var output = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                input.CopyTo(output);
            }
        }

        /// <summary>Checks the report's tables against its data; the stand-in has no database to check.</summary>
        public virtual void VerifyDatabase()
        {
        }

        /// <summary>No printer stands behind the stand-in: printing does nothing.</summary>
        public virtual void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
        }

        public virtual void Close()
        {
            _isLoaded = false;
        }
    }

    /// <summary>Base of the report classes generated beside an embedded .rpt.</summary>
    public class ReportClass : ReportDocument
    {
        public virtual string ResourceName { get; set; }

        public virtual bool NewGenerator { get; set; }

        public virtual string FullResourceName { get; set; }
    }

    public class LoadSaveReportException : Exception
    {
        public LoadSaveReportException(string message) : base(message)
        {
        }
    }

    public class Database
    {
        internal Database(ReportDocument report)
        {
            Tables = new Tables(report);
        }

        public Tables Tables { get; }
    }

    public class Tables : IEnumerable
    {
        private readonly ReportDocument _report;
        private readonly List<Table> _tables = new List<Table>();

        internal Tables(ReportDocument report)
        {
            _report = report;
        }

        internal void EnsureOneTable()
        {
            if (_tables.Count == 0)
                _tables.Add(new Table(_report));
        }

        public int Count => _tables.Count;

        public Table this[int index] => _tables[index];

        public IEnumerator GetEnumerator() => _tables.GetEnumerator();
    }

    /// <summary>A data table of the report; binding data to it binds the report.</summary>
    public class Table
    {
        private readonly ReportDocument _report;

        internal Table(ReportDocument report)
        {
            _report = report;
        }

        public void SetDataSource(DataSet dataSet) => _report.Bind(dataSet);
    }

    public class Subreports : IEnumerable
    {
        private readonly List<ReportDocument> _reports = new List<ReportDocument>();

        public int Count => _reports.Count;

        public ReportDocument this[int index] => _reports[index];

        public IEnumerator GetEnumerator() => _reports.GetEnumerator();
    }

    public class DataDefinition
    {
        public ParameterFieldDefinitions ParameterFields { get; } = new ParameterFieldDefinitions();
    }

    public class ParameterFieldDefinitions : IEnumerable
    {
        private readonly List<ParameterFieldDefinition> _fields = new List<ParameterFieldDefinition>();

        public int Count => _fields.Count;

        public ParameterFieldDefinition this[int index] => _fields[index];

        public IEnumerator GetEnumerator() => _fields.GetEnumerator();
    }

    public class ParameterFieldDefinition
    {
        public string Name { get; set; }
    }

    public class ReportDefinition
    {
        public Sections Sections { get; } = new Sections();
    }

    public class Sections : IEnumerable
    {
        private readonly List<Section> _sections = new List<Section>();

        public int Count => _sections.Count;

        public Section this[int index] => _sections[index];

        public IEnumerator GetEnumerator() => _sections.GetEnumerator();
    }

    public class Section
    {
        public string Name { get; set; }
    }

    public class PrintOptions
    {
        public string PrinterName { get; set; }
    }
}
