/*
 * Runs every workflow item against one instance in ascending Order; items sharing an Order run in
 * their array order because OrderBy is stable.
 */
using VALTEMEX.Data.Core;
using System.Linq;

namespace BELDAVIK.EVNOVIK.Workflow
{
    public class FinishWorkflow<T> : IWorkflow<T>
    {
        private readonly IWorkflowItem<T>[] _workflows;

        public FinishWorkflow(IWorkflowItem<T>[] workflows)
        {
            _workflows = workflows;
        }

        public void Execute(T instance)
        {
            _workflows.OrderBy(t => t.Order).ForEach(w => w.Run(instance));
        }
    }
}
