using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;

namespace DSMApplication
{
    /// <summary>
    /// An application that runs once per user: later launches hand their arguments to it.
    /// </summary>
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }

    /// <summary>
    /// Keeps one instance of the application per user and key: the first process takes a named mutex and
    /// listens on a named pipe; a later process sends its command line through the pipe and ends. The first
    /// instance gets the arguments on its dispatcher through <see cref="ISingleInstanceApp.SignalExternalCommandLineArgs"/>.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex _singleInstanceMutex;
        private static string _channelName;

        /// <summary>True for the first instance (which then listens for later ones); false after handing the arguments on.</summary>
        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            var applicationIdentifier = (uniqueName ?? typeof(TApplication).FullName) + Environment.UserName;
            _channelName = applicationIdentifier.Replace('\\', '_') + "_SingleInstance";

            _singleInstanceMutex = new Mutex(true, applicationIdentifier, out var firstInstance);
            if (firstInstance)
            {
                new Thread(ListenForArguments) { IsBackground = true, Name = "SingleInstance" }.Start();
            }
            else
            {
                SignalFirstInstance(Environment.GetCommandLineArgs().Skip(1).ToList());
            }

            return firstInstance;
        }

        public static void Cleanup()
        {
            if (_singleInstanceMutex != null)
            {
                _singleInstanceMutex.Close();
                _singleInstanceMutex = null;
            }
        }

        private static void SignalFirstInstance(IList<string> args)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", _channelName, PipeDirection.Out))
                {
                    client.Connect(5000);
                    using (var writer = new StreamWriter(client))
                    {
                        foreach (var arg in args)
                        {
                            writer.WriteLine(arg);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The first instance is closing or not listening: nothing to hand on.
            }
        }

        private static void ListenForArguments()
        {
            while (_singleInstanceMutex != null)
            {
                try
                {
                    using (var server = new NamedPipeServerStream(_channelName, PipeDirection.In))
                    {
                        server.WaitForConnection();
                        var args = new List<string>();
                        using (var reader = new StreamReader(server))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                args.Add(line);
                            }
                        }

                        var application = Application.Current as TApplication;
                        application?.Dispatcher.BeginInvoke(new Action(() => application.SignalExternalCommandLineArgs(args)));
                    }
                }
                catch (Exception)
                {
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
