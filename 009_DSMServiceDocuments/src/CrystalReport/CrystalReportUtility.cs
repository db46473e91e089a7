/*
 * Builds DataSets for Crystal Reports: a numbered repeater table, a per-test table of tare, load
 * and difference values with units taken from one row of service data, and a signature table. Each
 * XML-based builder assembles an XML string, reads it into a new DataSet and then infers its
 * schema from the same text. The signature builder gets the current user's image and hands it to
 * an inherited overload.
 */
using System.Text;
using System.Data;
using System.IO;
using DSMUtilities;

namespace DSMServiceDocuments.CrystalReport
{
    public class CrystalReportUtility : VALTEMEX.Reporting.Core.CrystalReports.CrystalReportBaseUtility
    {
        /// <summary>
        /// Number of repeater entries; in the balance repeater it also sets how many tests (Test1
        /// to Test20) are read.
        /// </summary>
        private const int RepeaterRows = 20;

        public static DataSet BuildRepeaterDataSet()
        {
            // define XML Document string
            StringBuilder sb = new StringBuilder();
            sb.Append("<REPEATER>");
            for (int i = 1; i <= RepeaterRows; i++)
            {
                // Each counter holds its own index, so the DataSet carries the values 1 to 20, one
                // per entry, which a report can use to repeat a section.
                sb.Append("  <COUNTER>" + i.ToString() + "</COUNTER>");
            }
            sb.Append("</REPEATER>");
            DataSet ds = new DataSet();
            string xml = (sb.ToString());
            ds.ReadXml(new StringReader(xml));
            ds.InferXmlSchema(new StringReader(xml), new string[0]);
            return ds;
        }
        public static DataSet BuildLarsRepeaterDataSet(DataSet reportData)
        {
            // Only the first row of the "ServiceData" table is read; that row must exist, along
            // with every column named below, for the lookups to succeed.
            DataTable reportDataTable = reportData.Tables["ServiceData"];
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.Append("<REPEATER>");
            for (int i = 1; i <= RepeaterRows; i++)
            {
                sb.Append("  <COUNTER>");
                sb.Append("    <COUNT>" + i.ToString() + "</COUNT>");
                // Ten samples per test, each producing a TARE, LOAD and DIFF element numbered with
                // the sample index j.
                for (int j = 1; j <= 10; j++)
                {
                    DataColumn column;
                    // The balance unit belongs to the test, not the sample, yet it is looked up
                    // again for every sample.
                    column = reportDataTable.Columns["Tests.Test" + i.ToString() + ".BalanceConfiguration.BalanceUnit"];
                    string balanceUnit = reportDataTable.Rows[0][column].ToString();
                    column = reportDataTable.Columns["Tests.Test" + i.ToString() + ".measurements.sample" + j.ToString() + ".Tare"];
                    string tareValue = reportDataTable.Rows[0][column].ToString();
                    // The unit is appended only to non-empty values, so a blank measurement stays
                    // blank; for example, a tare of "5" with unit "g" becomes "5g".
                    if (tareValue != "")
                        tareValue = tareValue + balanceUnit;
                    sb.Append("    <TARE" + j.ToString() + ">" + tareValue + "</TARE" + j.ToString() + ">");
                    column = reportDataTable.Columns["Tests.Test" + i.ToString() + ".measurements.sample" + j.ToString() + ".Load"];
                    string loadValue = reportDataTable.Rows[0][column].ToString();
                    if (loadValue != "")
                        loadValue = loadValue + balanceUnit;
                    sb.Append("    <LOAD" + j.ToString() + ">" + loadValue + "</LOAD" + j.ToString() + ">");
                    column = reportDataTable.Columns["Tests.Test" + i.ToString() + ".measurements.sample" + j.ToString() + ".Difference"];
                    string differenceValue = reportDataTable.Rows[0][column].ToString();
                    if (differenceValue != "")
                        differenceValue = differenceValue + balanceUnit;
                    sb.Append("    <DIFF" + j.ToString() + ">" + differenceValue + "</DIFF" + j.ToString() + ">");
                }
                sb.Append("  </COUNTER>");
            }
            sb.Append("</REPEATER>");
            DataSet repeaterDataSet = new DataSet();
            string xml = (sb.ToString());
            repeaterDataSet.ReadXml(new StringReader(xml));
            repeaterDataSet.InferXmlSchema(new StringReader(xml), new string[0]);
            return repeaterDataSet;
        }

        /// <summary>
        /// Create a DataSet with the current user's signature image to be displayed on a crystal report
        /// </summary>
        /// <param name="includeSignature">Indicate whether to include the signature or not</param>
        /// <returns>A DataSet of image and string parameter to indicate whether to include signature</returns>
        public static DataSet BuildSignatureDataSet(bool includeSignature)
        {
            // The signature image is read even when includeSignature is false; the overload gets
            // both.
            byte[] signatureImage = Utilities.GetUserInformation().SignatureImage;
            return BuildSignatureDataSet(signatureImage, includeSignature);
        }
    }
}
