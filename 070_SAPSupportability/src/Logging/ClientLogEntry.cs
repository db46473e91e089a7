/*
 * Holds one log entry and converts it to and from a single text line. ToString writes 15 fields in
 * a fixed order joined by tabs, and ends the line with Environment.NewLine. Each field is escaped
 * so that a backslash, tab, CR or LF inside a value can't split it, and null is written as a
 * backslash followed by 0. Parse splits on tabs and rejects a line without exactly 15 fields or
 * with an unreadable time or severity number. It then unescapes each field and rebuilds the entry
 * through the private constructor, so the entry read back keeps its stored time and Guid instead
 * of getting new ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SAP.Supportability.Logging
{
    /// <summary>
    /// One log entry. <see cref="ToString"/> gives the one-line form the log files hold and
    /// <see cref="Parse"/> reads it back.
    /// </summary>
    public sealed class ClientLogEntry : IClientLogEntry
    {
        /// <summary>
        /// This must equal the number of fields ToString writes, since Parse rejects any other
        /// count.
        /// </summary>
        private const int fieldCount = 15;

        /// <summary>
        /// A new entry gets the current local time with its offset and a fresh Guid.
        /// </summary>
        public ClientLogEntry(ClientLogLevel severity, string message)
            : this(severity, message, DateTimeOffset.Now, System.Guid.NewGuid())
        {
        }

        private ClientLogEntry(ClientLogLevel severity, string message, DateTimeOffset entryDateTime, Guid? guid)
        {
            this.Severity = severity;
            this.Message = message;
            this.EntryDateTime = entryDateTime;
            this.Guid = guid;
        }

        public string LoggerId { get; set; }

        public DateTimeOffset EntryDateTime { get; private set; }

        /// <summary>
        /// The offset is stored inside EntryDateTime, so it always follows the entry's time and
        /// can't be set on its own.
        /// </summary>
        public TimeSpan TimeZone
        {
            get { return this.EntryDateTime.Offset; }
        }

        public ClientLogLevel Severity { get; private set; }

        public string SourceName { get; set; }

        public int MessageCode { get; set; }

        public string DCComponent { get; set; }

        public Guid? Guid { get; private set; }

        public string CorrelationId { get; set; }

        public string Application { get; set; }

        public string Location { get; set; }

        public string User { get; set; }

        public Guid? RootContextId { get; set; }

        public Guid? TransactionId { get; set; }

        public string Message { get; private set; }

        public override string ToString()
        {
            // Parse reads these fields by position, e.g. index 6 is the message code and 14 the
            // message. Severity is written twice, as a number that Parse reads back and as a name
            // that Parse ignores. The "o" format keeps the offset and contains no character Escape
            // changes.
            var fields = new[]
            {
                this.EntryDateTime.ToString("o", CultureInfo.InvariantCulture),
                ((int)this.Severity).ToString(CultureInfo.InvariantCulture),
                this.Severity.ToString(),
                this.LoggerId,
                this.CorrelationId,
                this.SourceName,
                this.MessageCode.ToString(CultureInfo.InvariantCulture),
                this.DCComponent,
                this.Guid.HasValue ? this.Guid.Value.ToString() : null,
                this.Application,
                this.Location,
                this.User,
                this.RootContextId.HasValue ? this.RootContextId.Value.ToString() : null,
                this.TransactionId.HasValue ? this.TransactionId.Value.ToString() : null,
                this.Message
            };

            var line = new StringBuilder();
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                {
                    line.Append('\t');
                }

                // Escaping keeps a tab inside a value from adding a field, e.g. the message
                // a<tab>b is written as a, backslash, t, b.
                line.Append(Escape(fields[i]));
            }

            return line.Append(Environment.NewLine).ToString();
        }

        /// <summary>
        /// Reads an entry from a line written by <see cref="ToString"/>; null when the line is not one.
        /// </summary>
        internal static ClientLogEntry Parse(string line)
        {
            // Splitting is reliable because no escaped field contains a raw tab.
            var fields = line.Split('\t');
            if (fields.Length != fieldCount)
            {
                return null;
            }

            DateTimeOffset time;
            int severity;
            // Time and severity are parsed from the raw fields, since their formats never produce
            // escapes.
            if (!DateTimeOffset.TryParseExact(fields[0], "o", CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ||
                !int.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out severity))
            {
                return null;
            }

            var values = new List<string>();
            foreach (var field in fields)
            {
                values.Add(Unescape(field));
            }

            int messageCode;
            // A message code that doesn't parse leaves 0 instead of rejecting the line.
            int.TryParse(values[6], NumberStyles.Integer, CultureInfo.InvariantCulture, out messageCode);

            // Severity comes from the number field, e.g. 3 becomes (ClientLogLevel)3, and the name
            // field at index 2 is not read.
            return new ClientLogEntry((ClientLogLevel)severity, values[14], time, ParseGuid(values[8]))
            {
                LoggerId = values[3],
                CorrelationId = values[4],
                SourceName = values[5],
                MessageCode = messageCode,
                DCComponent = values[7],
                Application = values[9],
                Location = values[10],
                User = values[11],
                RootContextId = ParseGuid(values[12]),
                TransactionId = ParseGuid(values[13])
            };
        }

        private static Guid? ParseGuid(string text)
        {
            System.Guid value;
            // Null (the marker after unescaping) and any text that isn't a Guid both give null.
            return System.Guid.TryParse(text, out value) ? value : null;
        }

        private static string Escape(string text)
        {
            if (text == null)
            {
                // No escaped text can equal this marker, because a real backslash is always
                // doubled: text made of a backslash and 0 is written as three characters.
                return "\\0";
            }

            // Backslashes are doubled first, so the backslashes added for tab, CR and LF are not
            // doubled again.
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            // A field means null only when the whole field equals the marker.
            if (text == "\\0")
            {
                return null;
            }

            var result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // A backslash takes the next character: t, r and n map back to control characters,
                // and any other one, such as a second backslash, is kept as is. A backslash at the
                // very end is kept.
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    result.Append(next == 't' ? '\t' : next == 'r' ? '\r' : next == 'n' ? '\n' : next);
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }
    }
}
