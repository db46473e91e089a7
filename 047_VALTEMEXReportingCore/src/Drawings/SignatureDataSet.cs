using System;
using System.Data;

namespace VALTEMEX.Reporting.Core.Drawings
{
    /// <summary>
    /// Typed data set that carries the technician's signature image to a report: one SIGNATURE row
    /// with the include flag (as text) and the image bytes.
    /// </summary>
    [Serializable]
    public class SignatureDataSet : DataSet
    {
        public SignatureDataSet()
        {
            DataSetName = "SignatureDataSet";
            SIGNATURE = new SIGNATUREDataTable();
            Tables.Add(SIGNATURE);
        }

        public SIGNATUREDataTable SIGNATURE { get; }

        [Serializable]
        public class SIGNATUREDataTable : DataTable
        {
            public SIGNATUREDataTable() : base("SIGNATURE")
            {
                INCLUDESIGNATUREColumn = Columns.Add("INCLUDESIGNATURE", typeof(string));
                IMAGEColumn = Columns.Add("IMAGE", typeof(byte[]));
            }

            public DataColumn INCLUDESIGNATUREColumn { get; }

            public DataColumn IMAGEColumn { get; }

            public DataRow AddSIGNATURERow(string includeSignature, byte[] image)
            {
                var row = NewRow();
                row[INCLUDESIGNATUREColumn] = (object)includeSignature ?? DBNull.Value;
                row[IMAGEColumn] = (object)image ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }
        }
    }
}
