// Replacement for the SimpleJSON script: only the members the game calls, handing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;

        public JSONNode(JsonElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Gives zero for a JSON object here, while SimpleJSON counts the object's members.
        /// </summary>
        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;

        public JSONNode this[int index] => new JSONNode(element[index]);

        public JSONNode this[string key] => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out var value) ? new JSONNode(value) : null;

        public static implicit operator string(JSONNode node)
        {
            if (node == null)
                return null;
            return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.ToString();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return new JSONNode(JsonDocument.Parse(json).RootElement);
        }
    }
}
