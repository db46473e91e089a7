/*
 * Checks a printout request and turns it, together with optional settings, into one command-line
 * string for Printly. BuildArguments first gathers flat name and value tokens in a list, leaving
 * out optional values that are null or empty. It then joins the tokens with single spaces, passing
 * each one through Quote. Quote follows the Windows argument-splitting rules, so a path with
 * spaces, quotes or trailing backslashes reaches Printly as a single, unchanged argument.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Printly.Client.Internals
{
    /// <summary>
    /// Builds Printly's command line: "--name value" pairs and "--flag" switches. Values are quoted
    /// by the rules a Windows (and Mono) program splits its command line with.
    /// </summary>
    internal static class PrintlyArgumentsBuilder
    {
        public static string BuildArguments(PrintlySettings settings, GeneratePrintlyPrintoutRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            // Certificate type, input and output are required, and an empty string is rejected the
            // same as null. The exception names request because the bad value is one of its
            // properties.
            if (string.IsNullOrEmpty(request.CertificateType)) throw new ArgumentException("The certificate type is missing.", nameof(request));
            if (string.IsNullOrEmpty(request.InputPath)) throw new ArgumentException("The input path is missing.", nameof(request));
            if (string.IsNullOrEmpty(request.OutputPath)) throw new ArgumentException("The output path is missing.", nameof(request));

            var args = new List<string>
            {
                "--certificate", request.CertificateType,
                "--input", request.InputPath,
                "--output", request.OutputPath,
                "--language", request.Language.ToString(),
            };
            // The technician is optional: with no id, neither the switch nor a value is added.
            AddValue(args, "--technician", request.TechnicianId);

            if (settings != null)
            {
                AddValue(args, "--definitions", settings.DefinitionsFolder);
                AddValue(args, "--tech-settings", settings.TechnicianSettingsPath);
                // Unlike the other settings, the source is written whenever settings are given.
                // When none was set, Printly is told File, the enum's first value.
                args.Add("--tech-settings-source");
                args.Add(settings.TechSettingsSource.ToString());
                AddValue(args, "--dsm-connection", settings.Dsm2ConnectionString);
                // Default means Printly keeps its own level, so no --log-level token is added for
                // it.
                if (settings.LogLevel != PrintlyLogLevel.Default)
                {
                    args.Add("--log-level");
                    args.Add(settings.LogLevel.ToString());
                }

                if (settings.DisableLogo) args.Add("--disable-logo");
                if (settings.Preview) args.Add("--preview");
            }

            var sb = new StringBuilder();
            foreach (var arg in args)
            {
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(Quote(arg));
            }

            return sb.ToString();
        }

        private static void AddValue(List<string> args, string name, string value)
        {
            if (string.IsNullOrEmpty(value)) return;
            args.Add(name);
            args.Add(value);
        }

        /// <summary>
        /// Leaves plain words as they are; otherwise wraps in quotes, doubling the backslashes that
        /// precede a quote and escaping the quote.
        /// </summary>
        private static string Quote(string value)
        {
            // Non-empty values without a space, tab or quote pass through unquoted. The empty
            // string is quoted as "" so it still counts as an argument.
            if (value.Length > 0 && value.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
                return value;

            var sb = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Backslashes are literal unless they come right before a quote. Before a quote, n
                // backslashes become 2n+1: 2n stay literal and one escapes the quote. For example,
                // a\"b becomes "a\\\"b". Elsewhere, pending backslashes are copied unchanged.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }

            // Trailing backslashes are doubled so that the closing quote is not escaped. For
            // example, C:\my dir\ becomes "C:\my dir\\".
            sb.Append('\\', backslashes * 2);
            return sb.Append('"').ToString();
        }
    }
}
