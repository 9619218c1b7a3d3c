// A small working replacement for the JSONObject library (not on NuGet): only the members that src/
// calls. Parsing hands on to System.Text.Json; an object keeps its names in file order, repeats too.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    /// <summary>A string's value; other plain values as written.</summary>
    public string str;

    public JSONObject(string text) : this(JsonDocument.Parse(text).RootElement) { }

    JSONObject(JsonElement element)
    {
        if (element.ValueKind == JsonValueKind.Object)
        {
            foreach (JsonProperty property in element.EnumerateObject())
            {
                keys.Add(property.Name);
                list.Add(new JSONObject(property.Value));
            }
        }
        else
        {
            str = element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
        }
    }

    public int Count => list.Count;

    /// <summary>The first field of that name, or null.</summary>
    public JSONObject GetField(string name)
    {
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public bool GetField(out string field, string name, string fallback)
    {
        JSONObject found = GetField(name);
        field = found?.str ?? fallback;
        return found != null;
    }
}
