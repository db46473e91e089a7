/*
 * Read-only device hash code string for types that implement it.
 */
namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    public interface IDeviceHashCode
    {
        string DeviceHashcode { get;}
    }
}
