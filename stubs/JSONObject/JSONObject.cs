// Stands in for the JSONObject library (global namespace), with the members that
// src/FacebookModel.cs calls. It hands the work on to System.Text.Json.Nodes. Text that does not
// parse gives a NULL object, as in the library, rather than an exception.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    static readonly JsonSerializerOptions text = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    JsonNode node;

    JSONObject(JsonNode node) { this.node = node; }

    public JSONObject(Type t)
    {
        if (t == Type.OBJECT) node = new JsonObject();
        else if (t == Type.ARRAY) node = new JsonArray();
    }

    public JSONObject(string str)
    {
        try { node = JsonNode.Parse(str); }
        catch (JsonException) { node = null; }
        catch (System.ArgumentNullException) { node = null; }
    }

    Type type
    {
        get
        {
            switch (node?.GetValueKind())
            {
                case JsonValueKind.Object: return Type.OBJECT;
                case JsonValueKind.Array: return Type.ARRAY;
                case JsonValueKind.String: return Type.STRING;
                case JsonValueKind.Number: return Type.NUMBER;
                case JsonValueKind.True:
                case JsonValueKind.False: return Type.BOOL;
                default: return Type.NULL;
            }
        }
    }

    public bool IsObject => type == Type.OBJECT;

    public bool IsNumber => type == Type.NUMBER;

    /// <summary>A number's integer value (a fraction is cut off); 0 for anything else.</summary>
    public long i
    {
        get
        {
            if (!IsNumber) return 0;
            var number = JsonSerializer.SerializeToElement(node);
            return number.TryGetInt64(out long l) ? l : (long)number.GetDouble();
        }
    }

    public void AddField(string name, string val) => Set(name, JsonValue.Create(val));

    public void AddField(string name, int val) => Set(name, JsonValue.Create(val));

    void Set(string name, JsonNode value)
    {
        if (node == null) node = new JsonObject();     // a NULL object becomes an object, as in the library
        if (node is JsonObject o) o[name] = value;
    }

    public bool HasField(string name) => node is JsonObject o && o.ContainsKey(name);

    /// <summary>The field's value, or null when the object has no such field.</summary>
    public JSONObject GetField(string name) =>
        node is JsonObject o && o.TryGetPropertyValue(name, out var value) ? new JSONObject(value) : null;

    /// <summary>Compact JSON text.</summary>
    public override string ToString() => node == null ? "null" : node.ToJsonString(text);
}
