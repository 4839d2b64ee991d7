using System.Collections.Generic;
using UnityEngine;
using Range = Assets.Scripts.Models.Base.Range;

namespace Assets.Scripts.Tools.WorkWithFiles
{
    /// <summary>
    /// Reads JSONObject nodes into dictionaries, lists, vectors and ranges.
    /// </summary>
    public static class MyJsonHelper
    {
        /// <summary>
        /// The fields of an object by key, in the order they appear.
        /// </summary>
        public static Dictionary<string, JSONObject> ConvertToDictStringObject(this JSONObject json)
        {
            var dict = new Dictionary<string, JSONObject>();
            for (int i = 0; i < json.keys.Count; i++)
            {
                dict[json.keys[i]] = json.list[i];
            }
            return dict;
        }

        public static bool GetBoolField(JSONObject json, string fieldName, bool defaultValue)
        {
            return json.HasField(fieldName) ? json[fieldName].b : defaultValue;
        }

        /// <summary>
        /// A range of whole numbers written {"min": 1, "max": 3}; a missing node or field takes
        /// the default.
        /// </summary>
        public static Range GetRange(JSONObject json, int defaultMin, int defaultMax)
        {
            if (json == null)
            {
                return new Range(defaultMin, defaultMax);
            }
            int min = json.HasField("min") ? (int)json["min"].n : defaultMin;
            int max = json.HasField("max") ? (int)json["max"].n : defaultMax;
            return new Range(min, max);
        }

        public static Dictionary<string, Range> GetDictStringRange(JSONObject json)
        {
            var dict = new Dictionary<string, Range>();
            foreach (var node in json.ConvertToDictStringObject())
            {
                dict[node.Key] = GetRange(node.Value, 0, 0);
            }
            return dict;
        }

        public static List<float> GetListFloatField(JSONObject json, string fieldName)
        {
            var values = new List<float>();
            foreach (var node in json[fieldName].list)
            {
                values.Add(node.n);
            }
            return values;
        }

        /// <summary>
        /// A vector written as [x, y, z].
        /// </summary>
        public static Vector3 GetVector3Field(JSONObject json, string fieldName)
        {
            var list = json[fieldName].list;
            return new Vector3(list[0].n, list[1].n, list[2].n);
        }
    }
}
