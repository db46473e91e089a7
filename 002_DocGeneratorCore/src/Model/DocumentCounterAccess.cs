using System.IO;
using DocGenerator.Core.Common;

namespace DocGenerator.Core.Model
{
    /// <summary>
    /// The running number of documents created on this machine, kept in a file in the user's
    /// DocGenerator folder; it goes into each new document id.
    /// </summary>
    public static class DocumentCounterAccess
    {
        private static string CounterFile
        {
            get
            {
                var wrapper = Proxy.Current.Factory.CreateProxy<IDsmUtilitiesWrapper>();
                return Path.Combine(wrapper.Call(x => x.LocalUserAppDataPath), SettingsAccess.ServiceToolName, "DocumentCounter.txt");
            }
        }

        public static int GetCounter()
        {
            var file = CounterFile;
            int counter;
            return File.Exists(file) && int.TryParse(File.ReadAllText(file).Trim(), out counter) ? counter : 1;
        }

        public static void IncrementCounter()
        {
            var file = CounterFile;
            var next = GetCounter() + 1;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, next.ToString());
        }
    }
}
