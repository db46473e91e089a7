using BELDAVIK.Devices.Legacy.View;
using BELDAVIK.WPF.Navigation;

namespace BELDAVIK.Devices.Legacy
    {
    /// <summary>
    /// Navigation entries for the device windows, each naming the view type to open.
    /// </summary>
    public class DeviceViewList : ViewList
        {
        public static ViewList EditSAPDeviceView
            {
            get
                {
                // Each getter returns a new ViewList, so callers never share or alter a common
                // instance.
                var viewList = new ViewList { ViewName = typeof(DeviceSAPView) };
                return viewList;
                }
            }

        public static ViewList EditDeviceView
            {
            get
                {
                var viewList = new ViewList { ViewName = typeof(DeviceView) };
                return viewList;
                }
            }

        /// <summary>
        /// Despite the name, this entry points to the NewModelView window rather than to a view
        /// model.
        /// </summary>
        public static ViewList NewModelViewModel
            {
            get
                {
                var viewList = new ViewList { ViewName = typeof(NewModelView) };
                return viewList;
                }
            }

        public static ViewList DeviceHistory
            {
            get
                {
                var viewList = new ViewList { ViewName = typeof(DeviceHistoryView) };
                return viewList;
                }
            }
        }
    }
