/*
 * Tests the capability services from the client container against a fake database built with
 * Castle DynamicProxy. Each test calls ClientContainer.RegisterAll and then registers an
 * IDataAccessComponent proxy. Its interceptor answers Open with an IDataAccess proxy driven by the
 * same interceptor, so each Query and Save the services make comes back to that interceptor.
 * Container.Current is static and shared, so the class sits in the xUnit "container" collection,
 * whose tests do not run in parallel with each other.
 */
using System;
using System.Linq;
using Castle.DynamicProxy;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using Xunit;

namespace ClientData.Tests
{
    /// <summary>Stands in for the database: Open gives a data access whose every table is empty.</summary>
    internal class EmptyTables : IInterceptor
    {
        /// <summary>
        /// Methods are matched by name only, and any other call leaves ReturnValue at its default.
        /// </summary>
        public void Intercept(IInvocation invocation)
        {
            // Query<T> gets an empty T[] made at run time from the call's generic argument.
            // AsQueryable over a T[] yields an IQueryable<T>, so one interceptor serves every
            // entity type.
            if (invocation.Method.Name == nameof(IDataAccessComponent.Open))
                invocation.ReturnValue = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDataAccess>(this);
            else if (invocation.Method.Name == nameof(IDataAccess.Query))
                invocation.ReturnValue = Array.CreateInstance(invocation.GenericArguments[0], 0).AsQueryable();
        }
    }

    /// <summary>Stands in for the database: Query gives the stored rows of its type, Save gives a new row the id 3.</summary>
    internal class StoredRows : IInterceptor
    {
        /// <summary>
        /// Rows of all entity types are kept together, and each Query picks out those of its own
        /// type.
        /// </summary>
        private readonly object[] _rows;

        public StoredRows(params object[] rows) => _rows = rows;

        /// <summary>
        /// Save gives back a positive Id and gives 3 for an entity whose Id is 0 or less. Saving
        /// the stored "High" row therefore keeps 2, and a new row gets 3.
        /// </summary>
        public void Intercept(IInvocation invocation)
        {
            if (invocation.Method.Name == nameof(IDataAccessComponent.Open))
                invocation.ReturnValue = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDataAccess>(this);
            else if (invocation.Method.Name == nameof(IDataAccess.Query))
            {
                // For Query<T>, only the rows that are T are kept and copied into a new T[],
                // because an object[] would not cast to IQueryable<T>.
                // Query<ModelWeighingConfiguration> here gets both stored configurations, and a
                // query for any other type gets an empty table.
                var rows = _rows.Where(invocation.GenericArguments[0].IsInstanceOfType).ToArray();
                var table = Array.CreateInstance(invocation.GenericArguments[0], rows.Length);
                Array.Copy(rows, table, rows.Length);
                invocation.ReturnValue = table.AsQueryable();
            }
            else if (invocation.Method.Name == nameof(IDataAccess.Save))
                invocation.ReturnValue = ((IEntity)invocation.Arguments[0]).Id > 0 ? ((IEntity)invocation.Arguments[0]).Id : 3L;
        }
    }

    [Collection("container")]
    public class CapabilityServiceTests
    {
        [Fact]
        public void Looking_up_an_unknown_code_gives_null()
        {
            ClientContainer.RegisterAll();
            Container.Current.RegisterInstance<IDataAccessComponent>(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDataAccessComponent>(new EmptyTables()));

            Assert.Null(Container.Current.Resolve<IAssignmentAttachmentTypeService>().GetAssignmentAttachmentTypeByCode("XX", "ENG"));
            Assert.Null(Container.Current.Resolve<ICustomerSignatureReasonService>().GetCustomerSignatureReasonByCode("XX", "ENG"));
            Assert.Null(Container.Current.Resolve<IInstrumentTypeService>().GetInstrumentTypeByCode("XX", "ENG"));
            // DeviceDetails.ModelName falls back to the numeric id only when this lookup gives null.
            Assert.Null(Container.Current.Resolve<IServiceHierarchyService>().GetServiceHierarchyBySapId("4711", "ENG"));
        }

        [Fact]
        public void Saving_a_weighing_configuration_updates_the_one_of_its_name_and_keeps_the_others_of_its_model()
        {
            var model = new Model { Id = 5 };
            ClientContainer.RegisterAll();
            Container.Current.RegisterInstance<IDataAccessComponent>(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDataAccessComponent>(new StoredRows(
                new ModelWeighingConfiguration { Id = 1, Name = "Standard", Model = model },
                new ModelWeighingConfiguration { Id = 2, Name = "High", Model = model })));
            var service = Container.Current.Resolve<IModelWeighingConfigurationService>();

            // Id 2 is already set, so Save gives back 2.
            Assert.Equal(2, service.AddUpdateModelWeighingConfiguration(new ModelWeighingConfiguration { Id = 2, Name = "High", Model = model }).EntityId.Id);
            // The entity has Id 0 and no stored row is named "Low", so Save gives 3.
            Assert.Equal(3, service.AddUpdateModelWeighingConfiguration(new ModelWeighingConfiguration { Name = "Low", Model = model }).EntityId.Id);
            // No Id is given, yet 1 is expected, so the service has to find the stored "Standard"
            // row of model 5 and save under its id instead of adding a new row.
            Assert.Equal(1, service.AddUpdateModelWeighingConfiguration(new ModelWeighingConfiguration { Name = "Standard", Model = model }).EntityId.Id);
        }
    }
}
