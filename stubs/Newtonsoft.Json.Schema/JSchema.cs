// Stand-in for Newtonsoft.Json.Schema (not to be used here for its licence): the JSchema type the
// EasyGen manifest reader loads its schema into. It hands the schema on to NJsonSchema.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json.Schema
{
    /// <summary>
    /// A JSON schema, loaded from a reader; validation is done by NJsonSchema.
    /// </summary>
    public class JSchema
    {
        private JSchema(NJsonSchema.JsonSchema schema)
        {
            Schema = schema;
        }

        internal NJsonSchema.JsonSchema Schema { get; }

        public static JSchema Load(JsonReader reader)
        {
            if (reader == null) throw new ArgumentNullException(nameof(reader));

            var json = JToken.ReadFrom(reader).ToString(Formatting.None);
            return new JSchema(NJsonSchema.JsonSchema.FromJsonAsync(json).GetAwaiter().GetResult());
        }

        public static JSchema Parse(string json)
        {
            if (json == null) throw new ArgumentNullException(nameof(json));

            return new JSchema(NJsonSchema.JsonSchema.FromJsonAsync(json).GetAwaiter().GetResult());
        }
    }
}
