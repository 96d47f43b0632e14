// Stand-in for LitJson's JsonMapper: ToObject(string) parses the text with System.Text.Json into a JsonData tree.
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        // Invalid text throws System.Text.Json's JsonException, as LitJson throws its own; the text "null" gives null.
        public static JsonData ToObject(string json)
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                return JsonData.From(doc.RootElement);
            }
        }
    }
}
