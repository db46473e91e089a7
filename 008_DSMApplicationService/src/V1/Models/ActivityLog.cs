/*
 * Maps activity log entries between this data contract and the service-side log process, reaching
 * that process through proxies from DSMUtilities.Proxy.Current.Factory. Reads run inside an opened
 * session that is closed again in a finally block. Clearing and saving each run inside a
 * transaction that is committed on success, or rolled back before the exception is rethrown. The
 * ServiceTool enum crosses the boundary as text: reads match the stored tool's Name against enum
 * names or descriptions, and Save looks the tool up by the enum's description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using DSMApplication.Service.V1.Models;
using System.ServiceModel;

namespace DSMApplication.Service.V1.Models
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Client.BELDAVIK.Business.Processes;
    using VALTEMEX.Service.Proxy;

    using global::DSMUtilities;

    /// <summary>
    /// Data contract for ActivityLog
    /// </summary>
    [DataContract]
    public class ActivityLog
    {
        /// <summary>
        /// enum for ServiceTool
        /// </summary>
        [DataMember]
        public ServiceTools ServiceTool { get; set; }

        /// <summary>
        /// string for Message
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// string for AreaOccurred
        /// </summary>
        [DataMember]
        public string AreaOccurred { get; set; }

        /// <summary>
        /// DateTime for TimeStamp
        /// </summary>
        [DataMember]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// bool for IsError
        /// </summary>
        [DataMember]
        public bool IsError { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityLog"/> class.
        /// </summary>
        public ActivityLog()
        {
            // New entries are stamped with local time, not UTC, at construction, so the saved time
            // is when the object was built rather than when Save ran.
            TimeStamp = DateTime.Now;
            // Starting from an empty string lets Save call Substring on Message without a null
            // check when no message was set.
            Message = string.Empty;
        }

        /// <summary>
        /// List of entries within the ActivityLog
        /// </summary>
        public static List<ActivityLog> GetActivityLogs()
        {
                    
            var serviceProxyFactory = DSMUtilities.Proxy.Current.Factory;
            var extendedSessionProcessProxy = serviceProxyFactory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                // The log read is made only after the session is open, and the finally block
                // closes it even if the read or the mapping throws.
                extendedSessionProcessProxy.Call(x => x.OpenSession());

                var allLogs = DSMUtilities.Proxy.Current.Factory.CreateProxy<IActivityLogProcess>().Call(x => x.GetAllActivityLogs());
                // ToList runs the whole projection here, before the finally block closes the
                // session; a lazily returned Select would only run after the session was gone.
                return allLogs.Select(x =>
                    new ActivityLog
                    {
                        ServiceTool = EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(x.ServiceTool.Name),
                        Message = x.Message,
                        AreaOccurred = x.AreaOccurred,
                        TimeStamp = x.TimeStamp,
                        IsError = x.IsError
                    }).ToList();
            }
            finally
            {
                 // Runs on both success and failure, so every OpenSession above is paired with a
                 // CloseSession.
                 extendedSessionProcessProxy.Call(x => x.CloseSession());
            }

        }


     
        /// <summary>
        /// Clears the local ActivityLog db table
        /// </summary>
        public static void ClearActivityLog()
        {
            var serviceProxyFactory = DSMUtilities.Proxy.Current.Factory;
            var transactionProcessProxy = serviceProxyFactory.CreateProxy<ITransactionProcess>();

            try
            {
                // The clear happens between BeginTransaction and Commit, so a failure leaves the
                // table as it was.
                transactionProcessProxy.Call(x => x.BeginTransaction());
                DSMUtilities.Proxy.Current.Factory.CreateProxy<IActivityLogProcess>().Call(x => x.ClearActivityLog());
                transactionProcessProxy.Call(x => x.Commit());
            }
            catch
            {
                // Any exception, including one from Commit, triggers a Rollback, and the original
                // exception is then rethrown unchanged.
                transactionProcessProxy.Call(x => x.Rollback());
                throw;
            }
        }

        /// <summary>
        /// Save extended ActivityLog to Data Store
        /// </summary>
        public void Save()
        {
            var serviceProxyFactory = DSMUtilities.Proxy.Current.Factory;
            var transactionProcessProxy = serviceProxyFactory.CreateProxy<ITransactionProcess>();

            try
            {
                transactionProcessProxy.Call(x => x.BeginTransaction());
                var activityLogProcessProxy = serviceProxyFactory.CreateProxy<IActivityLogProcess>();
                var serviceToolProcessProxy = serviceProxyFactory.CreateProxy<IServiceToolProcess>();

                // Messages longer than 250 characters are cut to 249: a 300-character message
                // keeps its first 249, while one of exactly 250 stays whole. The shortened text is
                // also written back to this instance.
                this.Message = this.Message.Substring(0, Message.Length > 250 ? 249 : Message.Length); // must be shortened 

                // The stored record is created by the log process, not built locally, and then
                // filled from this contract's fields.
                var logToSave = activityLogProcessProxy.Call(x => x.InitializeActivityLog());
                // The tool is resolved through its enum description, the same text GetActivityLogs
                // accepts when mapping back.
                logToSave.ServiceTool = serviceToolProcessProxy.Call(x => x.GetServiceToolByName(this.ServiceTool.GetDescription()));
                logToSave.Message = Message;
                logToSave.AreaOccurred = AreaOccurred;
                logToSave.TimeStamp = TimeStamp;
                logToSave.IsError = IsError;
                activityLogProcessProxy.Call(x => x.SaveActivityLog(logToSave, true));
                transactionProcessProxy.Call(x => x.Commit());
            }
            catch
            {
                transactionProcessProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
