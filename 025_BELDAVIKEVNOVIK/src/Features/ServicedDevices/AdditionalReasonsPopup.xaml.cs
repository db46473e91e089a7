using MahApps.Metro.Controls;

namespace BELDAVIK.EVNOVIK.Features.ServicedDevices
{
    /// <summary>
    /// The "device no longer with customer" dialog (EVNOVIKViewList.DeviceNoLongerPopup): the
    /// reason and notes of an AdditionalReasonsPopupViewModel.
    /// </summary>
    public partial class AdditionalReasonsPopup : MetroWindow
    {
        public AdditionalReasonsPopup()
        {
            InitializeComponent();
        }
    }
}
