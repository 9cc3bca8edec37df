// Stands in for SimpleJSON's JSONNode: a read view of a System.Text.Json node with [string]/[int] indexers.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        JSONNode(JsonNode node)
        {
            this.node = node;
        }

        internal static JSONNode Wrap(JsonNode node)
        {
            return node == null ? null : new JSONNode(node);
        }

        // The element of an array, or the value of an object's property in document order;
        // null when there is none (out of range, a JSON null, or a plain value).
        public JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0)
                    return null;
                if (node is JsonArray array)
                    return aIndex < array.Count ? Wrap(array[aIndex]) : null;
                if (node is JsonObject obj)
                    return aIndex < obj.Count ? Wrap(obj.GetAt(aIndex).Value) : null;
                return null;
            }
        }

        // The value of an object's property; null when there is none.
        public JSONNode this[string aKey]
        {
            get
            {
                if (aKey != null && node is JsonObject obj && obj.TryGetPropertyValue(aKey, out JsonNode value))
                    return Wrap(value);
                return null;
            }
        }

        // A string gives its text, any other value its JSON text; null gives null.
        public static implicit operator string(JSONNode d)
        {
            if (d == null)
                return null;
            if (d.node is JsonValue value && value.GetValueKind() == JsonValueKind.String)
                return value.GetValue<string>();
            return d.node.ToJsonString();
        }

        public override string ToString()
        {
            return node.ToJsonString();
        }
    }
}
