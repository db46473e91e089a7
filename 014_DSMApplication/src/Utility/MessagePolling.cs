using System;
using System.Messaging;
using System.Windows;
using DSMUtilities;
using EventManager = BELDAVIK.Core.EventManager;

namespace DSMApplication.Utility
{
    /// <summary>
    /// Listens for the requests that the service tools send to DSM through its private message queue
    /// (<c>.\private$\&lt;ApplicationName&gt;</c>, created when missing). The label names the task
    /// (<see cref="Utilities.DSMQueueTasks"/>): GetConnectionStatus answers on the response queue with the
    /// connection state, StartDSMPollingService starts a sync, DownloadFile downloads the file its
    /// <see cref="Utilities.MSMQFileData"/> body names, ShowGUI brings the main window forward.
    /// </summary>
    public static class MessagePolling
    {
        private static MessageQueue _queue;

        public static string QueuePath => @".\private$\" + Utilities.ConfigurationData.ApplicationName;

        public static void StartLookingForRequestMessages()
        {
            if (_queue != null)
            {
                return;
            }

            try
            {
                _queue = MessageQueue.Exists(QueuePath) ? new MessageQueue(QueuePath) : MessageQueue.Create(QueuePath);
                _queue.Formatter = new XmlMessageFormatter(new[] { typeof(Utilities.MSMQFileData), typeof(string) });
                _queue.ReceiveCompleted += OnReceiveCompleted;
                _queue.BeginReceive();
            }
            catch (Exception e)
            {
                // Without MSMQ the program runs on; the tools then cannot reach it through the queue.
                _queue = null;
                Logger.Error("Unable to listen for request messages on " + QueuePath, e);
            }
        }

        private static void OnReceiveCompleted(object sender, ReceiveCompletedEventArgs e)
        {
            try
            {
                HandleRequest(_queue.EndReceive(e.AsyncResult));
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to handle a request message", ex);
            }
            finally
            {
                _queue?.BeginReceive();
            }
        }

        private static void HandleRequest(Message message)
        {
            Utilities.DSMQueueTasks task;
            if (!Enum.TryParse(message.Label, true, out task))
            {
                Logger.Warn("Unknown request message: " + message.Label);
                return;
            }

            switch (task)
            {
                case Utilities.DSMQueueTasks.GetConnectionStatus:
                    message.ResponseQueue?.Send(DSMApplication.Service.Utilities.ServiceAccess.Connected.ToString(), task.ToString());
                    break;
                case Utilities.DSMQueueTasks.StartDSMPollingService:
                    EventManager.Current.RaiseStartSync();
                    break;
                case Utilities.DSMQueueTasks.DownloadFile:
                    var fileData = (Utilities.MSMQFileData)message.Body;
                    EventManager.Current.RaiseDownloadFile(fileData.serviceTool, fileData.localDirectory, fileData.serverPath);
                    break;
                case Utilities.DSMQueueTasks.ShowGUI:
                    var application = Application.Current as ISingleInstanceApp;
                    Application.Current?.Dispatcher.BeginInvoke(new Action(() => application?.SignalExternalCommandLineArgs(new string[0])));
                    break;
            }
        }

        private static Castle.Core.Logging.ILogger Logger =>
            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>();
    }
}
