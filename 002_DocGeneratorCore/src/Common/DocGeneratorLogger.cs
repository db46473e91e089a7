using System;
using System.IO;
using DocGenerator.Core.Service.Clients;
using VALTEMEX.Core;

namespace DocGenerator.Core.Common
{
    /// <summary>
    /// Appends the DocGenerator's errors to the log file of its logger configuration; a file grown past
    /// FileSizeKb is moved to "&lt;file&gt;.1" (replacing the older one) and a new one begun.
    /// </summary>
    public class DocGeneratorLogger : ILogger
    {
        private static readonly object Sync = new object();
        private readonly ILoggerConfiguration _configuration;

        public DocGeneratorLogger(ILoggerConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void LogError(string message)
        {
            var file = _configuration.File;
            lock (Sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                var info = new FileInfo(file);
                if (info.Exists && info.Length > _configuration.FileSizeKb * 1024L)
                {
                    File.Delete(file + ".1");
                    File.Move(file, file + ".1");
                }
                File.AppendAllText(file, string.Format("{0:yyyy-MM-dd HH:mm:ss} ERROR {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
        }
    }
}
