/*
 * Generic contract for running one workflow over an instance of T.
 */
namespace BELDAVIK.EVNOVIK.Workflow
{
	public interface IWorkflow<T>
	{
		void Execute(T instance);
	}
}
