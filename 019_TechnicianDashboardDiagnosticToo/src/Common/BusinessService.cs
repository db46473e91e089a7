namespace TechnicianDashboardDiagnosticTool.Common
{
    /// <summary>
    /// A support service a ticket can be sent to: its name and the support mailbox.
    /// </summary>
    public class BusinessService
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
