/*
 * Downloads the technician's tasks in server batches and stores each new one locally. It first
 * collects the ids of the tasks already known, incomplete or completed. It then pages through the
 * server, using the highest server id seen as the cursor. Each unknown task's data is written to a
 * file and registered with AddTechnicianTask, and progress is reported per stored task. Any
 * failure is logged and reported through OnError instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// Downloads the technician's tasks from the server page by page (by server id), writes each
    /// task's data to a file and records the task locally under its server id.
    /// </summary>
    internal class TechnicianTaskDownloadProcess : DataProcessBase
    {
        private const string SyncTechnicianTask = "SYNC_TECHNICIANTASK";

        public TechnicianTaskDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        public override string MessageKey => TranslationDictionary.GetText(SyncTechnicianTask) + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.TechnicianTaskDownload;

        /// <summary>
        /// The folder the task files are written to.
        /// </summary>
        internal static string TaskDirectory => Path.Combine(StaticUtilities.LocalUserAppDataPath, "TechnicianTasks");

        public override void Start(int count)
        {
            OnStarted(TranslationDictionary.GetText("SYNC_STARTING") + " " + MessageKey);
            try
            {
                var userService = InitializeServiceClient<IUserService>();
                var taskProcess = Proxy.Current.Factory.CreateProxy<ITechnicianTaskProcess>();
                // Both lists are merged so that a task already finished locally is not downloaded
                // again.
                var known = new HashSet<long>(taskProcess.Call(x => x.GetIncompleteTasks())
                    .Concat(taskProcess.Call(x => x.GetCompletedTasks()))
                    .Select(x => x.EntityId.Id));
                var batchSize = DSMUtilities.Utilities.ConfigurationData.BatchDownloadSize;
                // Starts at 0 and becomes the largest server id seen, which is sent as the paging
                // position of the next request.
                long lastServerId = 0;
                int progress = 0;
                IList<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.TechnicianTask> tasks;
                do
                {
                    // A null batch counts as empty and ends the loop. The loop also stops on a
                    // batch shorter than batchSize, e.g. 37 tasks with a size of 100.
                    tasks = userService.GetBatchTechnicianTasks(DSMUtilities.Utilities.ConfigurationData.UserName, lastServerId, batchSize) ?? new List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.TechnicianTask>();
                    foreach (var task in tasks)
                    {
                        // The cursor advances even for skipped tasks, so a batch holding only
                        // known tasks still moves the paging on.
                        lastServerId = Math.Max(lastServerId, task.ServerId);
                        if (known.Contains(task.ServerId))
                        {
                            continue;
                        }

                        Directory.CreateDirectory(TaskDirectory);
                        // For example, ServerId 42 and Name report.pdf give the file
                        // 42_report.pdf.
                        var filePath = Path.Combine(TaskDirectory, task.ServerId + "_" + task.Name);
                        // A task without data gets an empty file, and an existing file of the same
                        // name is overwritten.
                        System.IO.File.WriteAllBytes(filePath, task.Data ?? new byte[0]);
                        taskProcess.Call(x => x.AddTechnicianTask(task.ServerId, filePath, task.Type, task.Name));
                        UpdatedDatabase = true;
                        // The total never falls below the done count: with count 5, the seventh
                        // task reports 7 of 7.
                        OnProgress(++progress, Math.Max(progress, count), MessageKey);
                    }
                }
                while (tasks.Count > 0 && tasks.Count >= batchSize);

                // The flag is true only when at least one new task was stored.
                OnCompleted(MessageKey, progress > 0);
            }
            catch (Exception e)
            {
                // An error ends the run, but the tasks stored before it stay recorded.
                Logger.Error("Error in technician task download", e);
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + MessageKey, e);
            }
        }
    }
}
