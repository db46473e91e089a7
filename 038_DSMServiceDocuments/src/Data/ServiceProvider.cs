/*
 * Holds a service provider's identifier and two four-line address blocks, one for reports and one
 * for accredited reports, each with its own title. The type is XML-serializable under the element
 * name "ServiceProvider". Every setter hands its value to the inherited SetProperty so that
 * changes are reported by property name.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using BELDAVIK.WPF.Core.Common;
namespace DSMServiceDocuments.Data
{
    /// <summary>
    /// XmlType fixes the XML type name as "ServiceProvider" regardless of the namespace of the
    /// class.
    /// </summary>
    [XmlType("ServiceProvider")]
    public class ServiceProvider : PropertyNotificationObject
    {
        /// <summary>
        /// Each backing field is written only through its property's setter, so changes made within
        /// the class also go through SetProperty.
        /// </summary>
        private string _iD;

        private string _reportAddressTitle;

        private string _reportAddress1;

        private string _reportAddress2;

        private string _reportAddress3;

        private string _reportAddress4;

        /// <summary>
        /// These five accredited-address fields mirror the report-address fields above and are kept
        /// separate from them.
        /// </summary>
        private string _accreditedReportAddressTitle;

        private string _accreditedReportAddress1;

        private string _accreditedReportAddress2;

        private string _accreditedReportAddress3;

        private string _accreditedReportAddress4;

        /// <summary>
        /// Because the constructor is private, outside code cannot create instances with new, and
        /// nothing in this class calls it.
        /// </summary>
        private ServiceProvider()
        {
        }

        [XmlElement(ElementName = nameof(ID))]
        public string ID
        {
            get => _iD;
            // The nameof argument keeps the reported property name in step with the property if it
            // is renamed.
            set => SetProperty(nameof(ID), ref _iD, value);
        }

        [XmlElement(ElementName = nameof(ReportAddressTitle))]
        public string ReportAddressTitle
        {
            get => _reportAddressTitle;
            set => SetProperty(nameof(ReportAddressTitle), ref _reportAddressTitle, value);
        }

        [XmlElement(ElementName = nameof(ReportAddress1))]
        public string ReportAddress1
        {
            get => _reportAddress1;
            set => SetProperty(nameof(ReportAddress1), ref _reportAddress1, value);
        }

        [XmlElement(ElementName = nameof(ReportAddress2))]
        public string ReportAddress2
        {
            get => _reportAddress2;
            set => SetProperty(nameof(ReportAddress2), ref _reportAddress2, value);
        }

        [XmlElement(ElementName = nameof(ReportAddress3))]
        public string ReportAddress3
        {
            get => _reportAddress3;
            set => SetProperty(nameof(ReportAddress3), ref _reportAddress3, value);
        }

        [XmlElement(ElementName = nameof(ReportAddress4))]
        public string ReportAddress4
        {
            get => _reportAddress4;
            set => SetProperty(nameof(ReportAddress4), ref _reportAddress4, value);
        }

        /// <summary>
        /// This property has no XmlElement attribute, but XmlSerializer still writes public
        /// read/write properties as elements under their own names, so the XML element is
        /// AccreditedReportAddressTitle.
        /// </summary>
        public string AccreditedReportAddressTitle
        {
            get => _accreditedReportAddressTitle;
            set => SetProperty(nameof(AccreditedReportAddressTitle), ref _accreditedReportAddressTitle, value);
        }

        public string AccreditedReportAddress1
        {
            get => _accreditedReportAddress1;
            set => SetProperty(nameof(AccreditedReportAddress1), ref _accreditedReportAddress1, value);
        }

        public string AccreditedReportAddress2
        {
            get => _accreditedReportAddress2;
            set => SetProperty(nameof(AccreditedReportAddress2), ref _accreditedReportAddress2, value);
        }

        public string AccreditedReportAddress3
        {
            get => _accreditedReportAddress3;
            set => SetProperty(nameof(AccreditedReportAddress3), ref _accreditedReportAddress3, value);
        }

        public string AccreditedReportAddress4
        {
            get => _accreditedReportAddress4;
            set => SetProperty(nameof(AccreditedReportAddress4), ref _accreditedReportAddress4, value);
        }
    }
}
