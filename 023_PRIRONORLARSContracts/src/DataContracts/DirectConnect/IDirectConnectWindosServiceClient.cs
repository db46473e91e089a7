/*
 * Defines wrapped WCF message contracts for plain string requests: a device hash code alone, a
 * device hash code with a test order ID, and one generic string. All members are body members in
 * the same namespace, and Order fixes their sequence inside the wrapper element.
 */
using System.ServiceModel;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [MessageContract(WrapperName = "MiracalConfigParam", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class MiracalConfigParam
    {
        public MiracalConfigParam()
        {
        }

        public MiracalConfigParam(string DeviceHashcode)
        {
            this.DeviceHashcode = DeviceHashcode;
        }

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string DeviceHashcode { get; init; }
    }

    [MessageContract(WrapperName = "MiracalTestResultMessageInput", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class MiracalTestResultMessageInput
    {
        public MiracalTestResultMessageInput()
        {
        }

        public MiracalTestResultMessageInput(string DeviceHashcode, string TestOrderID)
        {
            this.DeviceHashcode = DeviceHashcode;
            this.TestOrderID = TestOrderID;
        }

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string DeviceHashcode { get; init; }

        /// <summary>
        /// Order 0 and 1 place DeviceHashcode before TestOrderID in the body; changing either value
        /// changes the wire format.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public string TestOrderID { get; init; }
    }

    /// <summary>
    /// This type has only the implicit parameterless constructor and a public field, so callers set
    /// Param1 directly.
    /// </summary>
    [MessageContract(WrapperName = "SingleStringParam", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class SingleStringParam
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string Param1;
    }
}
