/*
 * Checks that deleting one language's localization through the business process proxy reaches the
 * data service as exactly one delete call carrying the same reason and language. The data service
 * and the session process are target-less Castle DynamicProxy proxies, so CallLog records each
 * data call in place of a database.
 */
using System.Collections.Generic;
using Castle.DynamicProxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using Xunit;

namespace ClientData.Tests
{
    /// <summary>Stands in for the data service and notes each call with its arguments.</summary>
    internal class CallLog : IInterceptor
    {
        public readonly List<string> Calls = new List<string>();

        public void Intercept(IInvocation invocation)
        {
            // Arguments are joined with commas and no spaces, so this call records as
            // "DeleteCustomerSignatureReasonLocalization(R1,DEU)". ReturnValue is never set.
            Calls.Add(invocation.Method.Name + "(" + string.Join(",", invocation.Arguments) + ")");
        }
    }

    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, which matters because each test
    /// re-registers the shared Container.Current.
    /// </summary>
    [Collection("container")]
    public class CustomerSignatureReasonProcessTests
    {
        [Fact]
        public void Deleting_the_localization_of_one_language_deletes_only_that_localization()
        {
            ClientContainer.RegisterAll();
            var log = new CallLog();
            Container.Current.RegisterInstance<ICustomerSignatureReasonService>(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ICustomerSignatureReasonService>(log));
            Container.Current.RegisterInstance<IExtendedSessionProcess>(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IExtendedSessionProcess>(new NoSession()));

            Container.Current.Resolve<IProxyFactory>().CreateProxy<ICustomerSignatureReasonProcess>().Call(x => x.DeleteCustomerSignatureReasonLocalization("R1", "DEU"));

            Assert.Equal(new[] { "DeleteCustomerSignatureReasonLocalization(R1,DEU)" }, log.Calls);
        }
    }
}
