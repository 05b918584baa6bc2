// Stand-in for SimpleJSON: a parsed JSON tree, held by .NET's own JSON nodes.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        JSONNode(JsonNode node) { this.node = node; }

        public static JSONNode Parse(string aJSON) { return new JSONNode(JsonNode.Parse(aJSON)); }
    }
}
