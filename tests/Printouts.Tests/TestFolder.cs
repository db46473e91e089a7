/*
 * Gives each test its own empty directory under the system temp path and removes it, with
 * everything written into it, on Dispose.
 */
using System;
using System.IO;

namespace Printouts.Tests
{
    /// <summary>
    /// A temporary folder for the files a test writes; deleted afterwards.
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        public TestFolder()
        {
            // The N-format GUID (32 hex digits, no dashes) keeps folders of separate tests from
            // colliding.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "printouts-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public string Write(string relativePath, string content)
        {
            var full = System.IO.Path.Combine(Path, relativePath);
            // Creates any subfolders named in relativePath, so a/b.xml first creates a; the full
            // path is returned for the caller to pass on.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(full));
            File.WriteAllText(full, content);
            return full;
        }

        public void Dispose()
        {
            // An IOException or UnauthorizedAccessException during deletion is swallowed, so a
            // file still held open does not fail the test.
            try { Directory.Delete(Path, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
