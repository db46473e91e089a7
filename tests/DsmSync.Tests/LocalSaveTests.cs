/*
 * Checks what the sync leaves in the local store when a save or upload fails, or when a row is
 * added during an upload. Each test swaps a business process or service for a DataFakes fake with
 * handlers keyed by method name, which reads and writes an in-memory list. With<T> puts the fake
 * in Container.Current only while the action runs, and nesting it swaps several at once. The
 * sync's own code then runs through a public utility or a process built by reflection, and the
 * test asserts on the list afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.MicroKernel.Registration;
using DSMSync;
using DSMSync.Contracts;
using DSMSync.Utilities;
using Tests.Shared;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using Xunit;

namespace DsmSync.Tests
{
    /// <summary>
    /// What the sync writes to the local store around a failure or a concurrent change; the local
    /// business processes are stand-ins that keep their rows in memory.
    /// </summary>
    public class LocalSaveTests
    {
        /// <summary>Answers T from the fake while the action runs, then from its own class again.</summary>
        private static void With<T>(T fake, Action action) where T : class
        {
            SyncContainer.RegisterLocalStore();
            // Resolves the current registration first, so the finally block can register T back to
            // the class it resolved to, even when the action throws.
            var own = Container.Current.Resolve<T>().GetType();
            Container.Current.RegisterInstance(fake);
            try
            {
                action();
            }
            finally
            {
                Container.Current.Register(typeof(T), own);
            }
        }

        [Fact]
        public void Stored_contracts_come_back_when_saving_the_new_ones_fails()
        {
            // The store is held as "assignment/contract" strings. "A1/C1" is the row that the save
            // removes before it adds the new contracts.
            var stored = new List<string> { "A1/C1" };
            List<string> atBegin = null;
            // BeginTransaction takes a copy of the list and Rollback puts that copy back, so the
            // list is restored only if the save rolls back after it fails.
            var transaction = DataFakes.Fake<ITransactionProcess>(new Dictionary<string, Func<object[], object>>
            {
                { "BeginTransaction", _ => atBegin = stored.ToList() },
                { "Rollback", _ => stored = atBegin }
            });
            var contracts = DataFakes.Fake<IContractProcess>(new Dictionary<string, Func<object[], object>>
            {
                { "RemoveContractForAssignment", a => stored.Remove(a[0] + "/" + a[1]) },
                { "AddUpdateContract", _ => throw new InvalidOperationException("disk full") }
            });

            // The transaction fake is outermost, so both fakes are in place while SaveContractData
            // runs. The exception must still reach the caller after the rollback.
            With(transaction, () => With(contracts, () =>
                Assert.Throws<InvalidOperationException>(() =>
                    ContractDataUtil.SaveContractData(new List<Contract> { new Contract { AssignmentId = "A1", ContractId = "C1" } }))));

            Assert.Equal(new[] { "A1/C1" }, stored);
        }

        private static IProcess Upload(string name, object service)
        {
            // The process reads its service from the Windsor container that Create sets as the
            // service locator, so the fake is registered there before the process is built.
            var container = SyncContainer.Create("http://127.0.0.1:9/");
            container.Register(Component.For<IFileDistributionService>().Instance((IFileDistributionService)service));
            return (IProcess)Activator.CreateInstance(typeof(MainController).Assembly.GetType("DSMSync.Processes.FileDistribution." + name));
        }

        private static IContactChange Change(long id, string assignment)
        {
            // A bag fake only keeps the values it is given. Functions is set to an empty list so
            // the upload gets a collection rather than null.
            var change = DataFakes.Bag<IContactChange>();
            change.EntityId = new Identifier<IContactChange>(id);
            change.AssignmentNumber = assignment;
            change.Functions = new List<IContactChange_Function>();
            return change;
        }

        [Fact]
        public void A_contact_change_saved_while_the_changes_upload_stays_unsent()
        {
            var unsent = new List<IContactChange> { Change(1, "A1"), Change(2, "A2") };
            // Shares assignment A1 with change 1 and is not yet in the unsent list; it stands for
            // a change saved while the upload runs.
            var late = Change(3, "A1");
            // Sending adds the late change, at most once, to mimic a save that happens between the
            // read and the marking.
            var service = DataFakes.Fake<IInFieldAutomationService>(new Dictionary<string, Func<object[], object>>
            {
                { "SendContactFunctions", _ => { if (!unsent.Contains(late)) unsent.Add(late); return null; } }
            });
            var changes = DataFakes.Fake<IContactChangeProcess>(new Dictionary<string, Func<object[], object>>
            {
                { "GetNotSyncedContactChanges", _ => unsent.ToList() },
                { "MarkContactChangeAsSynced", a => unsent.RemoveAll(c => ((IList<string>)a[0]).Contains(c.AssignmentNumber)) }
            });

            With(changes, () =>
            {
                var container = SyncContainer.Create("http://127.0.0.1:9/");
                container.Register(Component.For<IInFieldAutomationService>().Instance(service));
                ((IProcess)Activator.CreateInstance(typeof(MainController).Assembly.GetType("DSMSync.Processes.InFieldAutomation.ContactChangeUploadProcess"), 10, 4)).Run(0);
            });

            Assert.Contains(late, unsent);
            Assert.DoesNotContain(unsent, c => c.AssignmentNumber == "A2");
        }

        [Fact]
        public void Opened_files_and_searches_stay_unsent_when_the_upload_fails()
        {
            // Both uploads fail with a timeout before the server accepts anything.
            var failing = DataFakes.Fake<IFileDistributionService>(new Dictionary<string, Func<object[], object>>
            {
                { "SendFileAccessed", _ => throw new TimeoutException() },
                { "SendSearchConditions", _ => throw new TimeoutException() }
            });
            var marked = new List<object>();
            var files = DataFakes.Fake<IFD_FileProcess>(new Dictionary<string, Func<object[], object>>
            {
                { "GetChangedFilesAccessed", _ => new List<IFD_FileAccessed> { DataFakes.Bag<IFD_FileAccessed>(), DataFakes.Bag<IFD_FileAccessed>() } },
                { "GetChangedSearchConditions", _ => new List<IFD_SearchConditions> { DataFakes.Bag<IFD_SearchConditions>(), DataFakes.Bag<IFD_SearchConditions>() } },
                { "AddUpdateFileAccessed", a => { if (((IFD_FileAccessed)a[0]).UploadedToServer) marked.Add(a[0]); return a[0]; } },
                { "AddUpdateSearchConditions", a => { if (((IFD_SearchConditions)a[0]).UploadedToServer) marked.Add(a[0]); return a[0]; } }
            });

            With(files, () =>
            {
                Assert.Throws<TimeoutException>(() => Upload("FilesAccessedUploadProcess", failing).Run(0));
                Assert.Throws<TimeoutException>(() => Upload("FilesSearchConditionUploadProcess", failing).Run(0));
            });

            Assert.Empty(marked);
        }
    }
}
