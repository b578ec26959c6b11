// Stand-in for SimpleJSON (community JSON parser): JSONNode is a view over System.Text.Json nodes.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        // Empty text gives a missing node, which compares equal to null like SimpleJSON's.
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return new JSONNode(null, null, null);
            }
            return new JSONNode(JsonNode.Parse(aJSON, null, ParseOptions), null, null);
        }
    }

    // A missing key or index gives a node with no value: it equals null, reads as empty or zero,
    // and writing into it creates the object in its parent, as SimpleJSON's lazy creator does.
    public class JSONNode
    {
        static readonly JsonSerializerOptions TextOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        JsonNode node;
        readonly JSONNode parent;
        readonly string key;

        internal JSONNode(JsonNode node, JSONNode parent, string key)
        {
            this.node = node;
            this.parent = parent;
            this.key = key;
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonObject obj = node as JsonObject;
                JsonNode child = null;
                if (obj != null)
                {
                    obj.TryGetPropertyValue(aKey, out child);
                }
                return new JSONNode(child, this, aKey);
            }
            set
            {
                JsonNode child = value == null ? null : value.node;
                // Writing a key into a node holding an array or a plain value fails on the cast to
                // JsonObject, where SimpleJSON ignores such a write.
                ObjectNode()[aKey] = child == null || child.Parent == null ? child : child.DeepClone();
            }
        }

        public JSONNode this[int aIndex]
        {
            // An element got by index has no parent, so unlike SimpleJSON's lazy creator, writing
            // into a missing one never adds it to the array.
            get
            {
                JsonArray array = node as JsonArray;
                return new JSONNode(array != null && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null, null, null);
            }
        }

        public int Count
        {
            get
            {
                if (node is JsonObject)
                {
                    return ((JsonObject)node).Count;
                }
                if (node is JsonArray)
                {
                    return ((JsonArray)node).Count;
                }
                return 0;
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
            set
            {
                node = JsonValue.Create(value);
                parent.ObjectNode()[key] = node;
            }
        }

        public float AsFloat
        {
            get
            {
                float f;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
            }
        }

        /// <summary>
        /// A number counts as false only when zero here, whereas SimpleJSON's AsBool takes any
        /// non-empty text other than true or false as true, so "0" reads true there.
        /// </summary>
        public bool AsBool
        {
            get
            {
                bool b;
                if (bool.TryParse(Value, out b))
                {
                    return b;
                }
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return d != 0;
                }
                return !string.IsNullOrEmpty(Value);
            }
        }

        public void Remove(string aKey)
        {
            JsonObject obj = node as JsonObject;
            if (obj != null)
            {
                obj.Remove(aKey);
            }
        }

        // JSON text, so a string value keeps its quotes.
        public override string ToString()
        {
            return node == null ? string.Empty : node.ToJsonString(TextOptions);
        }

        string Value
        {
            get
            {
                JsonValue value = node as JsonValue;
                if (value == null)
                {
                    return string.Empty;
                }
                string s;
                return value.TryGetValue(out s) ? s : value.ToJsonString(TextOptions);
            }
        }

        JsonObject ObjectNode()
        {
            if (node == null && parent != null)
            {
                node = new JsonObject();
                parent.ObjectNode()[key] = node;
            }
            return (JsonObject)node;
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONNode(JsonValue.Create(s), null, null);
        }

        public static explicit operator int(JSONNode d)
        {
            return d.AsInt;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null)
            {
                return ReferenceEquals(a, null) || a.node == null;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
