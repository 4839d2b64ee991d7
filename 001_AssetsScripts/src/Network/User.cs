namespace Assets.Scripts.Network
{
    /// <summary>
    /// The player's account on the game server. IsDirty marks save data not yet sent.
    /// </summary>
    public class User
    {
        public string UserName { get; private set; }
        public string SaveData { get; set; }
        public bool IsDirty { get; set; }

        public User(string userName, string saveData)
        {
            UserName = userName;
            SaveData = saveData;
        }
    }
}
