using System.Net;

namespace BELDAVIK.WPF.Helper
{
    /// <summary>
    /// Checks on network settings typed into the forms.
    /// </summary>
    public static class NetworkHelper
    {
        /// <summary>
        /// True for a dotted IPv4 address of four parts that parses as an IP address.
        /// </summary>
        public static bool CheckIpAddress(string ipAddress)
        {
            IPAddress address;
            return ipAddress != null && ipAddress.Split('.').Length == 4 && IPAddress.TryParse(ipAddress, out address);
        }
    }
}
