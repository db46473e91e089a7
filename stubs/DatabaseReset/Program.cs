// Stand-in for DatabaseReset.exe, the separate program that the user reset tool (042) starts from its working
// directory and waits for. The real program resets the DSM database; no part holds it. This plain stand-in
// only reports that it ran and exits with 0, so that the user reset runs to its end.
using System;

namespace DatabaseReset
{
    internal static class Program
    {
        private static int Main()
        {
            Console.WriteLine("DatabaseReset stand-in: no database is reset here.");
            return 0;
        }
    }
}
