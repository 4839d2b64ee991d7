using System.Text.Json.Nodes;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// The whole saved game: the player's data and the data of every visited scene. It is built
    /// from the save JSON and written back to JSON for the server user's save data.
    /// </summary>
    public class SaveModel
    {
        public PlayerSaveModel PlayerSaveModel { get; set; }
        public AllScenesSaveModel AllScenesSaveModel { get; set; }

        /// <summary>
        /// An empty string starts a new game with neither part set.
        /// </summary>
        public SaveModel(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            JsonObject root = JsonNode.Parse(json).AsObject();
            PlayerSaveModel = (PlayerSaveModel)SaveModelJson.FromNode(root["PlayerSaveModel"], typeof(PlayerSaveModel));
            AllScenesSaveModel = (AllScenesSaveModel)SaveModelJson.FromNode(root["AllScenesSaveModel"], typeof(AllScenesSaveModel));
        }

        public JSONObject GetSerializedJson()
        {
            return new JSONObject(SaveModelJson.ToNode(this, typeof(SaveModel)).ToJsonString());
        }
    }
}
