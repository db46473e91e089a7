/*
 * Checks the wizard's finishing workflow in two ways. The first test builds a Windsor container
 * with a collection resolver, a fake survey repository and WorkflowInstaller. It resolves the
 * workflow, reads its private item array by reflection and checks the item types sorted by Order.
 * It then runs a FinishWorkflow over a small test step type to show that execution follows Order
 * rather than array position. The second test builds a wizard without running its constructor,
 * plants an assignment and a confirmation in its backing fields, and runs StatusUpdater alone to
 * check which statuses it picks from reference data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using BELDAVIK.EVNOVIK.Features.TechSurvey;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.EVNOVIK.Workflow;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using Xunit;
using Tests.Shared;

namespace Evnovik.Tests
{
    public class FinishWorkflowTests
    {
        public FinishWorkflowTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void WorkflowInstaller_GivesAFinishWorkflowThatRunsItsItemsInTheirOrder()
        {
            // As 014's IocContainer: the collection resolver, then the installers of this assembly.
            var container = new WindsorContainer();
            // The collection resolver lets Windsor fill an array of IWorkflowItem from every
            // registered item, and the true argument also allows an empty collection.
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            // Something resolved below depends on ITechSurveyRepository. A fake with no answers is
            // enough because no item runs in this part of the test.
            container.Register(Component.For<ITechSurveyRepository>().Instance(DataFakes.Fake<ITechSurveyRepository>(new Dictionary<string, System.Func<object[], object>>())));
            container.Install(new WorkflowInstaller());

            var workflow = container.Resolve<IWorkflow<AssignmentWizardViewModel>>();
            // The items are read from the private _workflows field, so renaming that field breaks
            // this test.
            var items = (IWorkflowItem<AssignmentWizardViewModel>[])typeof(FinishWorkflow<AssignmentWizardViewModel>)
                .GetField("_workflows", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(workflow);
            Assert.Equal(new[] { typeof(StatusUpdater), typeof(DeviceUpdater), typeof(SalesLeadCreator), typeof(SurveyRunner) },
                items.OrderBy(i => i.Order).Select(i => i.GetType()).ToArray());

            // FinishWorkflow runs the items by Order, whatever order they are given in.
            var ran = new List<int>();
            // Steps given as 3, 1, 2 must run as 1, 2, 3. Each Step appends its Order, so the list
            // records the order they ran in.
            new FinishWorkflow<List<int>>(new IWorkflowItem<List<int>>[] { new Step(3), new Step(1), new Step(2) }).Execute(ran);
            Assert.Equal(new[] { 1, 2, 3 }, ran);
        }

        [Fact]
        public void StatusUpdater_MarksALocalAssignmentMeetingCompleteAndItsConfirmationComplete()
        {
            var complete = Status("C");
            var meetingComplete = Status("M");
            // Statuses with codes I, M and C become the reference data. StatusUpdater must pick
            // the M instance for the assignment and the C instance for the confirmation, and the
            // Same assertions check this by reference.
            DataFakes.SetReferenceData(new[] { Status("I"), meetingComplete, complete });

            // A locally created assignment: no sold-to customer, no assignment XML.
            var assignment = DataFakes.Bag<IAssignment>();
            var confirmation = new WorkConfirmation();
            // GetUninitializedObject creates the wizard without running any constructor. Only the
            // two backing fields set below hold values, and every other field keeps its default.
            var wizard = (AssignmentWizardViewModel)FormatterServices.GetUninitializedObject(typeof(AssignmentWizardViewModel));
            SetBacking(wizard, "Assignment", assignment);
            SetBacking(wizard, "Confirmation", confirmation);

            new StatusUpdater().Run(wizard);

            Assert.Same(meetingComplete, assignment.AssignmentStatus);
            Assert.Same(complete, confirmation.Status);
        }

        private static IAssignmentStatus Status(string code)
        {
            var status = DataFakes.Bag<IAssignmentStatus>();
            status.Code = code;
            return status;
        }

        private static void SetBacking(object target, string property, object value)
        {
            // Sets an auto-property through its backing field, named by the <Name>k__BackingField
            // pattern. For a property without such a field, GetField returns null and this line
            // throws.
            target.GetType().GetField("<" + property + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// A minimal workflow item that adds its Order to the shared list when run, so the run
        /// order can be read afterwards.
        /// </summary>
        private class Step : IWorkflowItem<List<int>>
        {
            public Step(int order)
            {
                Order = order;
            }

            public int Order { get; }

            public void Run(List<int> ran)
            {
                ran.Add(Order);
            }
        }
    }
}
