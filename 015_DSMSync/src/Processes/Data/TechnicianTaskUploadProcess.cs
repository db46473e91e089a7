using System;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// Sends the results of the completed technician tasks to the server and removes them locally.
    /// </summary>
    internal class TechnicianTaskUploadProcess : DataProcessBase
    {
        private const string SyncTechnicianTask = "SYNC_TECHNICIANTASK";

        public TechnicianTaskUploadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        public override string MessageKey => TranslationDictionary.GetText(SyncTechnicianTask) + " " + TranslationDictionary.GetText("SYNC_UPLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.TechnicianTaskUpload;

        public override void Start(int count)
        {
            OnStarted(TranslationDictionary.GetText("SYNC_STARTING") + " " + MessageKey);
            try
            {
                var userService = InitializeServiceClient<IUserService>();
                var taskProcess = Proxy.Current.Factory.CreateProxy<ITechnicianTaskProcess>();
                var completed = taskProcess.Call(x => x.GetCompletedTasks());
                int progress = 0;
                foreach (var task in completed)
                {
                    userService.SaveCompletedTechnicianTask(new VALTEMEX.Server.DSM.Service.Contracts.DataContracts.TechnicianTask
                    {
                        ServerId = task.EntityId.Id,
                        Name = task.Name,
                        Type = task.Type,
                        Result = task.Result,
                        ErrorOccurred = task.ErrorOccurred,
                        CompletedOn = DateTime.Now
                    });
                    taskProcess.Call(x => x.DeleteTask(task));
                    OnProgress(++progress, completed.Count, MessageKey);
                }

                OnCompleted(MessageKey);
            }
            catch (Exception e)
            {
                Logger.Error("Error in technician task upload", e);
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + MessageKey, e);
            }
        }
    }
}
