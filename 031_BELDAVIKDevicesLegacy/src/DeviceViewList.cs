/*
 * Static entries that name view types for the WPF navigation layer. Each property builds a
 * ViewList whose ViewName holds the type of a window from the View namespace: DeviceSAPView,
 * DeviceView, NewModelView or DeviceHistoryView. A new object is created on every read, never
 * cached.
 */
using BELDAVIK.Devices.Legacy.View;
using BELDAVIK.WPF.Navigation;

namespace BELDAVIK.Devices.Legacy
    {
    public class DeviceViewList : ViewList
        {
        public static ViewList EditSAPDeviceView
            {
            get
                {
                return new ViewList { ViewName = typeof(DeviceSAPView) };
                }
            }

        public static ViewList EditDeviceView
            {
            get
                {
                return new ViewList { ViewName = typeof(DeviceView) };
                }
            }

        public static ViewList NewModelViewModel
            {
            get
                {
                return new ViewList { ViewName = typeof(NewModelView) };
                }
            }

        public static ViewList DeviceHistory
            {
            get
                {
                return new ViewList { ViewName = typeof(DeviceHistoryView) };
                }
            }
        }
    }
