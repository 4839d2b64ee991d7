// Stand-in for the JSONObject asset-store parser (the package is absent); parsing is done by System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL,
        BAKED
    }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public float n;
    public long i;
    public bool useInt;
    public bool b;

    public JSONObject()
    {
    }

    /// <summary>Parses <paramref name="str"/>; empty text gives a NULL object. The depth and strictness arguments are accepted as the package has them.</summary>
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        if (string.IsNullOrWhiteSpace(str))
            return;
        var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        using (JsonDocument document = JsonDocument.Parse(str, options))
        {
            Load(document.RootElement);
        }
    }

    private JSONObject(JsonElement element)
    {
        Load(element);
    }

    private void Load(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    keys.Add(property.Name);
                    list.Add(new JSONObject(property.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list = new List<JSONObject>();
                foreach (JsonElement item in element.EnumerateArray())
                    list.Add(new JSONObject(item));
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = element.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                double d = element.GetDouble();
                n = (float)d;
                useInt = element.TryGetInt64(out i);
                if (!useInt)
                    i = (long)d;
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = element.GetBoolean();
                break;
        }
    }

    public bool IsNull { get { return type == Type.NULL; } }
    public bool IsString { get { return type == Type.STRING; } }
    public bool IsNumber { get { return type == Type.NUMBER; } }
    public bool IsObject { get { return type == Type.OBJECT; } }
    public bool IsArray { get { return type == Type.ARRAY; } }
    public bool IsBool { get { return type == Type.BOOL; } }

    public int Count
    {
        get { return list == null ? -1 : list.Count; }
    }

    /// <summary>The field named <paramref name="index"/>, or null when there is none.</summary>
    public JSONObject this[string index]
    {
        get { return GetField(index); }
    }

    public JSONObject this[int index]
    {
        get { return list != null && index >= 0 && index < list.Count ? list[index] : null; }
    }

    public JSONObject GetField(string name)
    {
        if (type == Type.OBJECT)
        {
            int at = keys.IndexOf(name);
            if (at >= 0)
                return list[at];
        }
        return null;
    }

    public bool HasField(string name)
    {
        return type == Type.OBJECT && keys.Contains(name);
    }

    /// <summary>Adds a field, turning a NULL object into an OBJECT.</summary>
    public void AddField(string name, JSONObject value)
    {
        if (type == Type.NULL)
        {
            type = Type.OBJECT;
            list = new List<JSONObject>();
            keys = new List<string>();
        }
        keys.Add(name);
        list.Add(value ?? new JSONObject());
    }

    public void AddField(string name, string value)
    {
        AddField(name, new JSONObject { type = Type.STRING, str = value });
    }

    public void AddField(string name, float value)
    {
        AddField(name, new JSONObject { type = Type.NUMBER, n = value, i = (long)value });
    }

    public void AddField(string name, bool value)
    {
        AddField(name, new JSONObject { type = Type.BOOL, b = value });
    }

    /// <summary>Appends an element, turning a NULL object into an ARRAY.</summary>
    public void Add(JSONObject obj)
    {
        if (type == Type.NULL)
        {
            type = Type.ARRAY;
            list = new List<JSONObject>();
        }
        list.Add(obj ?? new JSONObject());
    }

    public override string ToString()
    {
        using (var stream = new MemoryStream())
        {
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var writer = new Utf8JsonWriter(stream, options))
            {
                Write(writer);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private void Write(Utf8JsonWriter writer)
    {
        switch (type)
        {
            case Type.OBJECT:
                writer.WriteStartObject();
                for (int k = 0; k < list.Count; k++)
                {
                    writer.WritePropertyName(keys[k]);
                    list[k].Write(writer);
                }
                writer.WriteEndObject();
                break;
            case Type.ARRAY:
                writer.WriteStartArray();
                foreach (JSONObject item in list)
                    item.Write(writer);
                writer.WriteEndArray();
                break;
            case Type.STRING:
                writer.WriteStringValue(str);
                break;
            case Type.NUMBER:
                // When useInt is false, a NaN or infinite n makes Utf8JsonWriter throw here,
                // whereas the package's own writer emits such values as special quoted strings.
                if (useInt)
                    writer.WriteNumberValue(i);
                else
                    writer.WriteNumberValue(n);
                break;
            case Type.BOOL:
                writer.WriteBooleanValue(b);
                break;
            case Type.BAKED:
                writer.WriteRawValue(str);
                break;
            default:
                writer.WriteNullValue();
                break;
        }
    }
}
