/*
 * Delegate taking an expression that selects a property, such as () => CustomerDevices, for
 * raising property-changed notifications.
 */
using System;
using System.Linq.Expressions;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public delegate void RaisePropertyChangedEventHandler<T>(Expression<Func<T>> propertySelector);
}
