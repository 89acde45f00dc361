// Stand-in for the JSONObject library the game's leaderboard code uses, on System.Text.Json: build an object
// with AddField, parse a text, read a field; ToString gives the JSON text (a string field keeps its quotes).
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	readonly JsonNode node;

	JSONObject(JsonNode node) { this.node = node; }
	public JSONObject(Type t) { node = t == Type.ARRAY ? (JsonNode)new JsonArray() : new JsonObject(); }
	public JSONObject(string json) { node = JsonNode.Parse(json); }

	public void AddField(string name, string val) { ((JsonObject)node)[name] = val; }
	public void AddField(string name, int val) { ((JsonObject)node)[name] = val; }

	public JSONObject GetField(string name)
	{
		JsonObject o = node as JsonObject;
		JsonNode v;
		return o != null && o.TryGetPropertyValue(name, out v) ? new JSONObject(v) : null;
	}

	public override string ToString() { return node == null ? "null" : node.ToJsonString(Plain); }
}
