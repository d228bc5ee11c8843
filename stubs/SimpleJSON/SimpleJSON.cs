// Stands in for the SimpleJSON library (namespace SimpleJSON), with the members that
// src/LevelManager.cs calls: JSONNode.Parse(text).AsArray.Childs, and each child's ToString() as JSON
// text. It hands the work on to System.Text.Json.Nodes.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        static readonly JsonSerializerOptions text = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal readonly JsonNode node;

        internal JSONNode(JsonNode node) { this.node = node; }

        /// <summary>Parses JSON text; malformed text throws, as in the library.</summary>
        public static JSONNode Parse(string aJSON) => Wrap(JsonNode.Parse(aJSON));

        internal static JSONNode Wrap(JsonNode node) => node is JsonArray a ? new JSONArray(a) : new JSONNode(node);

        /// <summary>This node as an array, or null when it is none.</summary>
        public JSONArray AsArray => this as JSONArray;

        /// <summary>The node as compact JSON text.</summary>
        public override string ToString() => node == null ? "null" : node.ToJsonString(text);
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonArray array) : base(array) { }

        public IEnumerable<JSONNode> Childs => ((JsonArray)node).Select(Wrap).ToList();
    }
}
