/*
 * Item models' Load overrides call these static helpers to read their fields. Each scalar reader
 * checks HasField before indexing, so a missing key returns the caller's default without touching
 * the node. The list reader returns an empty list when the field is missing, while the dictionary
 * reader returns null.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Reads the optional fields of an item entry: a field that is missing gives the default.
    /// </summary>
    internal static class ItemJsonReader
    {
        public static string GetString(JSONObject json, string field, string defaultValue)
        {
            return json.HasField(field) ? json[field].str : defaultValue;
        }

        public static float GetFloat(JSONObject json, string field, float defaultValue)
        {
            return json.HasField(field) ? json[field].n : defaultValue;
        }

        public static int GetInt(JSONObject json, string field, int defaultValue)
        {
            // The number is truncated toward zero, so 2.9 gives 2 and -1.5 gives -1.
            return json.HasField(field) ? (int)json[field].n : defaultValue;
        }

        public static bool GetBool(JSONObject json, string field, bool defaultValue)
        {
            return json.HasField(field) ? json[field].b : defaultValue;
        }

        public static List<string> GetStringList(JSONObject json, string field)
        {
            // A missing field gives an empty list rather than null, unlike GetDictStringInt.
            var result = new List<string>();
            if (json.HasField(field))
            {
                foreach (JSONObject node in json[field].list)
                {
                    result.Add(node.str);
                }
            }
            return result;
        }

        /// <summary>
        /// An object of item name to amount, e.g. {"wood": 2, "stone": 1}; null when the field is
        /// missing.
        /// </summary>
        public static Dictionary<string, int> GetDictStringInt(JSONObject json, string field)
        {
            if (!json.HasField(field))
            {
                return null;
            }
            JSONObject node = json[field];
            var result = new Dictionary<string, int>();
            // Keys and values are paired by index: for {"wood": 2, "stone": 1}, keys[0] "wood"
            // gets list[0] 2. A repeated key keeps its last amount, and fractional amounts are
            // truncated.
            for (int i = 0; i < node.keys.Count; i++)
            {
                result[node.keys[i]] = (int)node.list[i].n;
            }
            return result;
        }
    }
}
