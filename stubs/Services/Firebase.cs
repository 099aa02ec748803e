// Stand-in for Firebase remote config: the values come from the JSON object file named by the
// environment variable REMOTE_CONFIG. Each call is logged.
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Telretor.Platform.Firebase {
    public static class Parameters {
        public static string GetString(string key) {
            string value = "";
            string path = System.Environment.GetEnvironmentVariable("REMOTE_CONFIG");
            if (!string.IsNullOrEmpty(path) && File.Exists(path)) {
                try {
                    using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path))) {
                        JsonElement element;
                        if (document.RootElement.ValueKind == JsonValueKind.Object && document.RootElement.TryGetProperty(key, out element)) {
                            value = element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
                        }
                    }
                } catch (JsonException e) {
                    Debug.Log("Firebase: remote config " + path + " is not JSON: " + e.Message);
                }
            }
            Debug.Log("Firebase: get string " + key + " = \"" + value + "\"");
            return value;
        }
    }
}
