/*
 * Plain holder linking a device serial, an SST number and a spare-part serial, without change
 * tracking.
 */
namespace BELDAVIK.EVNOVIK.Model
{
    public class SSTSerialNumberPair
    {
        public string DeviceSerialNumber { get; set; }
        public string SstNumber { get; set; }
        public string SparePartSerialNumber { get; set; }
    }
}
