using System.Collections.Generic;

namespace TechnicianDashboardDiagnosticTool.Common
{
    /// <summary>
    /// The outcome of one diagnostic check: passed or not, a one-line message and detail lines
    /// (none unless the check gives some).
    /// </summary>
    public class DiagnosticsResult
    {
        public bool Pass { get; set; }

        public string Message { get; set; }

        public IEnumerable<string> Details { get; set; } = new List<string>();
    }
}
