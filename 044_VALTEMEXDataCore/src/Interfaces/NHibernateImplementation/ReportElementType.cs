/*
 * Row shape for the ReportElementList table-valued parameter. StructuredExtensions writes its
 * eight string properties as columns in declaration order.
 */
namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    public class ReportElementType
    {
        public string AreaCode { get; set; }
        public string AreaName { get; set; }
        public string GroupCode { get; set; }
        public string GroupName { get; set; }
        public string FieldCode { get; set; }
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
        public string FileName { get; set; }
    }
}
