using VALTEMEX.WPF.Core.ViewModels;

namespace DocGenerator.Core.Model
{
    /// <summary>
    /// A device type of the template (name, label, how many may be added), with the number the
    /// device holds within its type and the type's place in the device order.
    /// </summary>
    public class DocGeneratorDeviceType : BaseViewModel
    {
        public DocGeneratorDeviceType() { }

        public DocGeneratorDeviceType(string label, int currentNumber, string name, int max, int order)
        {
            Label = label;
            CurrentNumber = currentNumber;
            Name = name;
            MaxNumber = max;
            OrderNumber = order;
        }

        public string Name { get; set; }

        public string Label { get; set; }

        public int CurrentNumber { get; set; }

        public int MaxNumber { get; set; }

        public int SelectedNumber { get; set; }

        public int OrderNumber { get; set; }
    }
}
