/*
 * Names and identifies the technician on a certificate header; both setters store null as empty,
 * so neither property is ever null.
 */
namespace PRIRONOR.Certificates.Metadata
{
    public class TechnicianReference
    {
        private string _name = string.Empty;
        public string Name
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        private string _id = string.Empty;
        public string Id
        {
            get { return _id; }
            set { _id = value ?? string.Empty; }
        }
    }
}
