/*
 * MVVM Light messenger message with no payload; sending it is the whole signal.
 */
using GalaSoft.MvvmLight.Messaging;

namespace BELDAVIK.EVNOVIK.Messages
{
    public class RefreshDeviceListMessage : MessageBase
    {
        public RefreshDeviceListMessage()
        { }
    }
}
