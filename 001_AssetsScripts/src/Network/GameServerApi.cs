using Stubs.GameServer;
using UnityEngine;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// Logs in with the user name kept in PlayerPrefs, or registers a new user on first start.
    /// Changed save data is sent on the next frame; purchases are written at once.
    /// </summary>
    public class GameServerApi : MonoBehaviour
    {
        private const string UserNameKey = "UserName";

        private GameServerClient _server;

        public User User { get; private set; }

        public void Init()
        {
            _server = new GameServerClient();
            string userName = PlayerPrefs.GetString(UserNameKey, string.Empty);
            if (!_server.HasUser(userName))
            {
                userName = _server.CreateUser();
                PlayerPrefs.SetString(UserNameKey, userName);
                PlayerPrefs.Save();
            }
            User = new User(userName, _server.GetSaveData(userName));
        }

        private void Update()
        {
            if (User.IsDirty)
            {
                _server.WriteSaveData(User.UserName, User.SaveData);
                User.IsDirty = false;
            }
        }

        public void WriteMoneyPurchase(string transactionId)
        {
            _server.WritePurchase(User.UserName, "money:" + transactionId);
        }

        public void WriteItemsPurchases(string itemName)
        {
            _server.WritePurchase(User.UserName, "item:" + itemName);
        }
    }
}
