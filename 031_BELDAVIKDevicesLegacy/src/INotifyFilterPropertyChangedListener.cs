/*
 * Callback contract for objects that must react when a filter property changes.
 */
namespace BELDAVIK.Devices.Legacy
{
    public interface INotifyFilterPropertyChangedListener
    {
        void FilterPropertyChanged();
    }
}
