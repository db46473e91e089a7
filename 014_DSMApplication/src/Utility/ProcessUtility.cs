using System.IO;

namespace DSMApplication.Utility
{
    /// <summary>
    /// Process helpers of the patching.
    /// </summary>
    public static class ProcessUtility
    {
        /// <summary>
        /// True when a running process holds the file (a started program cannot be opened for exclusive
        /// writing); false when the file is free or does not exist.
        /// </summary>
        public static bool IsFileUsedByProcess(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }

            try
            {
                using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
