/*
 * Pairs a system's Id and Name for binding and derives SapEnabled, a translated label chosen by
 * whether Id is empty. Because the label depends on Id, the Id setter raises SapEnabled as well as
 * Id.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DSMUtilities.Localization;

namespace BELDAVIK.Devices.Dto
{
    public class DeviceSystem : INotifyPropertyChanged
    {
        private string id;
        private string name;

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                // Uses ordinal equality, so changing null to "" still notifies, even though both
                // give the non-SAP label.
                if (string.Equals(id, value))
                    return;
				
                id = value;
                OnPropertyChanged(nameof(SapEnabled));
                OnPropertyChanged(nameof(Id));
			}
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (string.Equals(name, value))
                    return;
				
                name = value;
                OnPropertyChanged(nameof(Name));
			}
        }

        public string SapEnabled
        {
            get
            {
                // The label is looked up again on every get, so it follows whatever translation is
                // current at that moment.
                return string.IsNullOrEmpty(Id) ? TranslationSupport.GetText("DEVICE_DEPARTMENT_SYSTEM_NON_SAP") : TranslationSupport.GetText("DEVICE_DEPARTMENT_SYSTEM_SAP");
            }
        }

        
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
