using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DSMSync;
using DSMSync.Contracts;
using Xunit;

namespace DsmSync.Tests
{
    /// <summary>
    /// The SAP and the non-SAP controller as DSM creates them: their queue of processes, released
    /// the way Controller.Start releases them (a process runs once CanRun sees all of its
    /// dependencies completed). Sync() and Start themselves cannot run here: the queue is built
    /// from the local tracking in SQL Server (MainController.GetCommonRequestedItems), and under
    /// Mono every process event goes through EventUtilities, which needs WPF's PresentationFramework.
    /// </summary>
    public class ControllerRunOrderTests
    {
        private static IList<IProcess> ProcessList(Controller controller)
        {
            return (IList<IProcess>)typeof(Controller).GetProperty("ProcessList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
        }

        /// <summary>
        /// Start passes over the list, running every process whose dependencies are complete;
        /// each completion releases the next pass.
        /// </summary>
        private static List<ProcessTypes> RunOrder(IList<IProcess> processes)
        {
            var completed = new List<ProcessTypes>();
            bool progress;
            do
            {
                progress = false;
                foreach (var process in processes)
                {
                    if (!completed.Contains(process.ProcessType) && process.CanRun(completed))
                    {
                        completed.Add(process.ProcessType);
                        progress = true;
                    }
                }
            }
            while (progress);
            return completed;
        }

        private static void AssertEveryProcessRunsAfterItsDependencies(Controller controller)
        {
            var processes = ProcessList(controller);
            var order = RunOrder(processes);

            // No process waits for a step that no process of the controller provides.
            Assert.Empty(processes.Select(p => p.ProcessType).Except(order));
            Assert.True(order.IndexOf(ProcessTypes.ModelAutomaticWeighingConfigurationUpload) < order.IndexOf(ProcessTypes.ModelAutomaticWeighingConfigurationDownload));
            Assert.True(order.IndexOf(ProcessTypes.SurveyLocalizationDownload) < order.IndexOf(ProcessTypes.SurveyQuestionDownload));
            Assert.True(order.IndexOf(ProcessTypes.MonthLocalizationDownload) < order.IndexOf(ProcessTypes.ContractChangeTypeDownload));
            Assert.False(processes.First(p => p.ProcessType == ProcessTypes.ContractChangeTypeDownload).CanRun(new List<ProcessTypes>()));
        }

        [Fact]
        public void Non_sap_controller_runs_each_process_after_the_ones_it_depends_on()
        {
            SyncContainer.Create("http://127.0.0.1:9/");
            SyncContainer.RegisterLocalStore();

            AssertEveryProcessRunsAfterItsDependencies(NonSapMainController.Current);
        }

        [Fact]
        public void Sap_controller_runs_each_process_after_the_ones_it_depends_on()
        {
            SyncContainer.Create("http://127.0.0.1:9/");
            SyncContainer.RegisterLocalStore();
            SyncContainer.WriteUserDrm("<TechnicianID>TECH1</TechnicianID><IsDistributor>false</IsDistributor>");

            AssertEveryProcessRunsAfterItsDependencies(SapEnabledMainController.Current);
        }
    }
}
