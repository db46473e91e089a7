/*
 * Uploads locally changed models to the server in batches of BatchUploadSize. Start fetches all
 * changed models, converts each to the service entity and buffers it. When the buffer is full,
 * Send posts it, reports progress, clears the buffer and returns the running total, so the same
 * list and total are threaded through each call. Whatever remains after the loop is sent last,
 * unless the connection was lost.
 */
using BELDAVIK.WPF.Core.Common;
using NHibernate.Linq;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using static DSMUtilities.Utilities;
using DSMApplication.Service.Utilities;

namespace DSMSync.Processes.Data
{
    internal class ModelUploadProcess : DataProcessBase
    {
        #region Constructors

        public ModelUploadProcess()
            : base(ServiceLifeStyle.Reuse)
        {
        }

        #endregion

        #region Public Members

        #region Properties

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_MODEL") + " " + TranslationDictionary.GetText("SYNC_UPLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ModelUpload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>() { ProcessTypes.ManufacturerDownload }; }
        }

        #endregion

        #region Methods

        public override void Start(int count)
        {
            // A zero count completes at once without querying for changed models.
            if (count == 0)
            {
                this.OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_MODEL") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"), false);
                return;
            }

            this.OnStarted(TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_MODEL") + "(s)");
            var service = this.InitializeServiceClient<IModelService>();
            try
            {
                var models = Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetChangedModels());
                int totalSent = 0;
                // Buffer threshold; e.g. with 250 changed models and size 100, the models are sent
                // as 100, then 100, then the remaining 50 after the loop.
                int abortSendCount = this.BatchUploadSize;
                var modelsToSend = new List<Model>();
                foreach (var model in models)
                {
                    // A lost connection stops buffering; batches already sent stay on the server,
                    // and the unsent remainder is not sent.
                    if (ServiceAccess.ConnectionLost)
                        break;
                    var data = model.ToServiceEntity();
                    modelsToSend.Add(data);
                    if (modelsToSend.Count >= abortSendCount)
                    {
                        totalSent = Send(totalSent, models.Count, modelsToSend, service);
                    }
                }

                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                {
                    // Sends the leftover partial batch that never reached the threshold inside the
                    // loop.
                    Send(totalSent, models.Count, modelsToSend, service);
                    // Completion reports the total number of changed models, not totalSent.
                    this.OnCompleted(models.Count.ToString() + " " + TranslationDictionary.GetText("SYNC_MODEL") + "(s) " + TranslationDictionary.GetText("SYNC_UPLOADED"), false);
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText("SYNC_MODEL") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Returns current plus the buffer size and clears the buffer, so the caller can reuse the
        /// same list for the next batch.
        /// </summary>
        private int Send(int current, int totalCount, List<Model> modelsToSend, IModelService service)
        {
            service.SendModels(ConfigurationData.UserName, modelsToSend.ToArray());
            current += modelsToSend.Count;
            OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_MODEL") + "(s)");
            modelsToSend.Clear();
            return current;
        }

        #endregion

        #endregion
    }
}
