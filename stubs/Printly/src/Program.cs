// Stand-in for the outside Printly executable (not in the tree, not served): it takes the command
// line Printly.Client builds, checks it, and writes a one-page PDF naming the certificate, the
// language and the input file. It renders no report. Exit codes follow Printly.Client's
// PrintlyExecutionErrorKind: 0 success, 1 invalid arguments, 3 input data missing, 6 output not
// writable.
using System;
using System.Collections.Generic;
using System.IO;

namespace Printly.StandIn
{
    public static class Program
    {
        private const int InvalidArguments = 1;
        private const int InputDataError = 3;
        private const int OutputError = 6;

        private static readonly HashSet<string> Flags = new HashSet<string> { "--disable-logo", "--preview" };

        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>(StringComparer.Ordinal);
            for (var i = 0; i < args.Length; i++)
            {
                if (Flags.Contains(args[i]))
                {
                    options[args[i]] = "true";
                }
                else if (args[i].StartsWith("--", StringComparison.Ordinal) && i + 1 < args.Length)
                {
                    options[args[i]] = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("Unexpected argument: " + args[i]);
                    return InvalidArguments;
                }
            }

            foreach (var required in new[] { "--certificate", "--input", "--output", "--language" })
            {
                if (!options.ContainsKey(required))
                {
                    Console.Error.WriteLine("Missing argument " + required);
                    return InvalidArguments;
                }
            }

            if (!File.Exists(options["--input"]))
            {
                Console.Error.WriteLine("Input data not found: " + options["--input"]);
                return InputDataError;
            }

            Console.WriteLine("Printly stand-in: " + options["--certificate"] + " in " + options["--language"]);
            try
            {
                var text = $"{options["--certificate"]} {options["--language"]} {Path.GetFileName(options["--input"])}" +
                           (options.ContainsKey("--preview") ? " PREVIEW" : string.Empty);
                File.WriteAllBytes(options["--output"], OnePagePdf.Create(text));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine("Output not written: " + e.Message);
                return OutputError;
            }

            Console.WriteLine("Printout written to " + options["--output"]);
            return 0;
        }
    }
}
