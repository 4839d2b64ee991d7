using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// What one unit of a resource turns into (item name to amount) in a converter of
    /// ConverterType, e.g. "furnace".
    /// </summary>
    public class ResourceConversion
    {
        public ResourceConversion(JSONObject json)
        {
            ConverterType = json["converter_type"].str;
            ConvertResult = ItemJsonReader.GetDictStringInt(json, "result");
        }

        public string ConverterType { get; private set; }

        public Dictionary<string, int> ConvertResult { get; private set; }
    }
}
