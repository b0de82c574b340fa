// Stand-in for the JSONObject library, written from the scripts' one call: the constructor from a
// JSON text, parsed with System.Text.Json.
using System.Text.Json;

public class JSONObject
{
    readonly JsonElement root;

    public JSONObject(string str)
    {
        root = JsonDocument.Parse(str).RootElement.Clone();
    }
}
