namespace Assets.Scripts.Models.Descriptions
{
    /// <summary>
    /// An animal description read from the Animals data.
    /// </summary>
    public class AnimalTemplate
    {
        public AnimalTemplate(JSONObject json)
        {
        }
    }
}
