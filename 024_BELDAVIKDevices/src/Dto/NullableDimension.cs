/*
 * Three optional measurements, height, length and width, that notify data bindings when changed;
 * null means no value is set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BELDAVIK.Devices.Dto
{
    public class NullableDimension : INotifyPropertyChanged
    {
        private double? _height;
        private double? _length;
        private double? _width;

        public double? Height
        {
            get { return _height; }
            set
            {
                // Lifted == on double? treats two nulls as equal and null against a number as
                // unequal, so only real changes raise PropertyChanged.
                if (_height == value) return;

                _height = value;
                OnPropertyChanged();
            }
        }

        public double? Length
        {
            get { return _length; }
            set
            {
                if (_length == value) return;

                _length = value;
                OnPropertyChanged();
            }
        }

        public double? Width
        {
            get { return _width; }
            set
            {
                if (_width == value) return;

                _width = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter raises the event
        /// for itself alone.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
