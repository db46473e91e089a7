using System.Collections.ObjectModel;

namespace DSMApplication.Model
{
    /// <summary>
    /// A node of the service library's tree (division, business unit, model, service type): the values
    /// that narrow the file list, the shown name and the nodes below.
    /// </summary>
    public class SOWTreeElement
    {
        public string DivName { get; set; }
        public string SBUName { get; set; }
        public string ModelName { get; set; }
        public string ServiceType { get; set; }
        public string DisplayName { get; set; }

        public ObservableCollection<SOWTreeElement> ChildrenItems { get; } = new ObservableCollection<SOWTreeElement>();
    }
}
