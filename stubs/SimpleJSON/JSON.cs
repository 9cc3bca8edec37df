// Stands in for SimpleJSON's JSON class: Parse hands the text on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
        };

        // Returns the root node, or null for empty text or a JSON null. Malformed text throws JsonException.
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
                return null;
            return JSONNode.Wrap(JsonNode.Parse(aJSON, null, Options));
        }
    }
}
