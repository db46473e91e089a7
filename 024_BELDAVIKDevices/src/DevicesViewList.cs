/*
 * Supplies the navigation entry that opens the device editing view.
 */
using BELDAVIK.WPF.Navigation;

namespace BELDAVIK.Devices;

public class DevicesViewList
{
    public static ViewList EditDevice => new() { ViewName = typeof(Features.Edit.DeviceView) };
}
