/*
 * Checks that creating a report with a translation file but no "<lang>_Common.xml" in the search
 * folders replaces TRANSLATE[...] values in the data set from that file. Each test works in its
 * own temporary folder, which Dispose deletes.
 */
using System;
using System.Data;
using System.IO;
using VALTEMEX.Reporting.Core.CrystalReports;
using Xunit;

namespace ValtemexDrawings.Tests
{
    public class CrystalReportTranslationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets a fresh uniquely named folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "crtrans-" + Guid.NewGuid().ToString("N"));

        public CrystalReportTranslationTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// A DocGenerator report whose translation file is given but with no "&lt;lang&gt;_Common.xml"
        /// in the folders has its TRANSLATE[...] values translated from that file.
        /// </summary>
        [Fact]
        public void DocGeneratorReportIsTranslatedWithoutACommonFile()
        {
            var reportPath = Path.Combine(_dir, "report.rpt");
            // Only this file exists in the folder; no "enu_Common.xml" is written.
            var translationPath = Path.Combine(_dir, "enu_Cal.xml");
            File.WriteAllText(reportPath, "report");
            // Maps the key WEIGHT to the text "Weight".
            File.WriteAllText(translationPath, "<translations><translation><WEIGHT>Weight</WEIGHT></translation></translations>");

            var dataSet = new DataSet();
            var reportData = dataSet.Tables.Add("ReportData");
            reportData.Columns.Add("ReportDateFormat");
            reportData.Rows.Add("yyyy-MM-dd");
            var control = dataSet.Tables.Add("control");
            control.Columns.Add("type");
            control.Columns.Add("value");
            // The expectation is that this cell is rewritten in place to the translated text.
            control.Rows.Add("text", "TRANSLATE[WEIGHT]");

            // The returned object is disposable, so the check runs while it is still open.
            using (CrystalReportBaseUtility.CreateCrystalReportDocGenerator(reportPath, translationPath, dataSet, new[] { _dir }, "enu"))
            {
                Assert.Equal("Weight", control.Rows[0]["value"]);
            }
        }
    }
}
