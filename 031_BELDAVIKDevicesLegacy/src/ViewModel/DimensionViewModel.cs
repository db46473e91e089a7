/*
 * Wraps a Dimension as three nullable, bindable values: Height, Width and Length. Each setter
 * raises a change notification, and ToDimension builds a new Dimension from the current values.
 * Because the values can be empty, it can be validated (for example with
 * DimensionGreaterThanZeroValidation) before it is converted back.
 */
using System.Linq.Expressions;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.WPF.Core.DataModels;
using VALTEMEX.WPF.Core.ViewModels;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class DimensionViewModel : BaseViewModel
    {
        private double? _height;
        private double? _width;
        private double? _length;

        public DimensionViewModel()
        {
        }

        /// <summary>
        /// Writes the backing fields directly, so no change notifications fire while the view model
        /// is being built.
        /// </summary>
        public DimensionViewModel(Dimension dimension) : this()
        {
            _height = dimension.Height;
            _length = dimension.Length;
            _width = dimension.Width;
        }

        public Dimension ToDimension()
        {
            // Needs all three values to be set, because .Value on an empty nullable throws
            // InvalidOperationException. The arguments are passed in the order Height, Width,
            // Length.
            return Dimension.CreateDimension(Height.Value, Width.Value, Length.Value);
        }

        public double? Height
        {
            get { return _height; }
            set
            {
                // Raises the notification only on a real change, so setting 2.0 again, or null
                // again, stays silent.
                if (_height != value)
                {
                    _height = value;
                    RaisePropertyChanged(() => Height);
                }
            }
        }

        public double? Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    RaisePropertyChanged(() => Width);
                }
            }
        }

        public double? Length
        {
            get { return _length; }
            set
            {
                if (_length != value)
                {
                    _length = value;
                    RaisePropertyChanged(() => Length);
                }
            }
        }
    }
}
