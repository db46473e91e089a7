// Stand-in for Newtonsoft.Json.Schema (not to be used here for its licence): the IsValid extension
// the EasyGen manifest reader calls. The validation itself is NJsonSchema's.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json.Schema
{
    public static class SchemaExtensions
    {
        /// <summary>
        /// Validates the token against the schema; errors holds one entry per violation.
        /// </summary>
        public static bool IsValid(this JToken source, JSchema schema, out IList<ValidationError> errorMessages)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (schema == null) throw new ArgumentNullException(nameof(schema));

            errorMessages = schema.Schema.Validate(source)
                .Select(e => new ValidationError(e.Kind + " at " + (string.IsNullOrEmpty(e.Path) ? "#" : e.Path), e.Path))
                .ToList();
            return errorMessages.Count == 0;
        }

        public static bool IsValid(this JToken source, JSchema schema) => IsValid(source, schema, out IList<ValidationError> _);
    }

    /// <summary>
    /// One schema violation: a readable message and the JSON path where it was found.
    /// </summary>
    public class ValidationError
    {
        public ValidationError(string message, string path)
        {
            Message = message;
            Path = path;
        }

        public string Message { get; }

        public string Path { get; }
    }
}
