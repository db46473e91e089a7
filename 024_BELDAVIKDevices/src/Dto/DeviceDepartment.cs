/*
 * Holds a department's id and name for data binding, raising PropertyChanged when either changes.
 * SapEnabled is computed from Id, so the Id setter also raises a change for SapEnabled, since
 * bindings would otherwise not re-read it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DSMUtilities.Localization;

namespace BELDAVIK.Devices.Dto
{
    public class DeviceDepartment : INotifyPropertyChanged
    {
        private string _id;
        private string _name;

        public string Id
        {
            get { return _id; }
            set
            {
                // string.Equals is ordinal and accepts nulls, so assigning the same value, null
                // over null included, raises no events.
                if (string.Equals(_id, value)) return;

                _id = value;
                OnPropertyChanged(nameof(SapEnabled));
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value)) return;

                _name = value;
                OnPropertyChanged();
            }
        }

        public string SapEnabled
        {
            get
            {
                // Any non-empty Id gives the SAP text and a null or empty Id gives the non-SAP
                // text, looked up on each read.
                if (string.IsNullOrEmpty(Id)) return TranslationSupport.GetText("DEVICE_DEPARTMENT_SYSTEM_NON_SAP");

                return TranslationSupport.GetText("DEVICE_DEPARTMENT_SYSTEM_SAP");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
