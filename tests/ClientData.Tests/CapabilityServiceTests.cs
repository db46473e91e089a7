using System;
using System.Linq;
using Castle.DynamicProxy;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using Xunit;

namespace ClientData.Tests
{
    /// <summary>Stands in for the database: Open gives a data access whose every table is empty.</summary>
    internal class EmptyTables : IInterceptor
    {
        public void Intercept(IInvocation invocation)
        {
            // Open returns a proxy with this same interceptor, so every call on the data access it
            // gives also lands here.
            if (invocation.Method.Name == nameof(IDataAccessComponent.Open))
                invocation.ReturnValue = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDataAccess>(this);
            else if (invocation.Method.Name == nameof(IDataAccess.Query))
                invocation.ReturnValue = Array.CreateInstance(invocation.GenericArguments[0], 0).AsQueryable();
        }
    }

    /// <summary>
    /// Container.Current is process-wide. xUnit runs tests of one collection one after another, so
    /// they never fill it at the same time.
    /// </summary>
    [Collection("container")]
    public class CapabilityServiceTests
    {
        [Fact]
        public void Looking_up_an_unknown_code_gives_null()
        {
            ClientContainer.RegisterAll();
            // This is registered after RegisterAll, so the registries run first and the
            // empty-table proxy is added on top of them.
            Container.Current.RegisterInstance<IDataAccessComponent>(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDataAccessComponent>(new EmptyTables()));

            Assert.Null(Container.Current.Resolve<IAssignmentAttachmentTypeService>().GetAssignmentAttachmentTypeByCode("XX", "ENG"));
            Assert.Null(Container.Current.Resolve<ICustomerSignatureReasonService>().GetCustomerSignatureReasonByCode("XX", "ENG"));
            Assert.Null(Container.Current.Resolve<IInstrumentTypeService>().GetInstrumentTypeByCode("XX", "ENG"));
            // DeviceDetails.ModelName falls back to the numeric id only when this lookup gives null.
            Assert.Null(Container.Current.Resolve<IServiceHierarchyService>().GetServiceHierarchyBySapId("4711", "ENG"));
        }
    }
}
