using System.ComponentModel;

namespace BELDAVIK.Core.Validation
{
    /// <summary>
    /// A model that a validation template watches: the template validates it on every property change and
    /// writes the outcome to IsValid; the model shows the template's errors to its bindings.
    /// </summary>
    public interface IValidate : INotifyPropertyChanged, IDataErrorInfo, INotifyDataErrorInfo
    {
        bool IsValid { get; set; }
    }
}
