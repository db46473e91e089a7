/*
 * Registers the finish workflow and its four steps for the assignment wizard with Castle Windsor.
 * Registration order does not set run order, because FinishWorkflow sorts the items by their
 * Order. With no lifestyle given, Windsor treats each component as a singleton, so one instance of
 * each step is reused on every finish.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using BELDAVIK.Leads;

namespace BELDAVIK.EVNOVIK.Workflow
{
    public class WorkflowInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                     Component.For<IWorkflow<AssignmentWizardViewModel>>().ImplementedBy<FinishWorkflow<AssignmentWizardViewModel>>(),
                     Component.For<IWorkflowItem<AssignmentWizardViewModel>>().ImplementedBy<StatusUpdater>(),
                     Component.For<IWorkflowItem<AssignmentWizardViewModel>>().ImplementedBy<DeviceUpdater>(),
                     Component.For<IWorkflowItem<AssignmentWizardViewModel>>().ImplementedBy<SalesLeadCreator>(),
                     Component.For<IWorkflowItem<AssignmentWizardViewModel>>().ImplementedBy<SurveyRunner>()
                 );
        }
    }
}
