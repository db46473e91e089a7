using System.Xml.Serialization;
using BELDAVIK.WPF.Core.Common;

namespace DSMServiceDocuments.Data
{
    /// <summary>
    /// Accreditation section of a service document: the ISO flags of the technician's organisation
    /// as the DRM settings give them ("true"/"false" and the ISO 9001 year).
    /// </summary>
    [XmlType("Accredidation")]
    public class Accredidation : PropertyNotificationObject
    {
        private string _iSO9001;
        private string _iSO9001Year;
        private string _iSO17025;

        private Accredidation()
        {
        }

        public string ISO9001
        {
            get => _iSO9001;
            set => SetProperty(nameof(ISO9001), ref _iSO9001, value);
        }

        public string ISO9001Year
        {
            get => _iSO9001Year;
            set => SetProperty(nameof(ISO9001Year), ref _iSO9001Year, value);
        }

        public string ISO17025
        {
            get => _iSO17025;
            set => SetProperty(nameof(ISO17025), ref _iSO17025, value);
        }
    }
}
