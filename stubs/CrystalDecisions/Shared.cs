// Stand-in for Crystal Reports' CrystalDecisions.Shared: the export formats and the few option types the
// suite names. No rendering engine stands behind them.
using System;

namespace CrystalDecisions.Shared
{
    /// <summary>The formats a report can be exported to.</summary>
    public enum ExportFormatType
    {
        NoFormat = 0,
        CrystalReport = 1,
        RichText = 2,
        WordForWindows = 3,
        Excel = 4,
        PortableDocFormat = 5,
        HTML32 = 6,
        HTML40 = 7,
        ExcelRecord = 8,
        Text = 9,
        CharacterSeparatedValues = 10,
        TabSeperatedText = 11,
        EditableRTF = 12,
        Xml = 13,
        RPTR = 14,
        ExcelWorkbook = 15
    }

    /// <summary>Export settings of a report (named by the suite only as a toolbox-bitmap anchor).</summary>
    public class ExportOptions
    {
        public ExportFormatType ExportFormatType { get; set; }
    }

    /// <summary>The request a cached report is asked for.</summary>
    public class RequestContext
    {
    }
}
