/*
 * Generic workflow step with an integer Order and a Run method that takes a T.
 */
namespace BELDAVIK.EVNOVIK.Workflow
{
	public interface IWorkflowItem<T>
	{
		int Order { get; }
		void Run(T assignmentWizardViewModel);
	}
}
