// Stand-in for the game's online server (the service is absent): users, their save data and purchases live in a local JSON file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Stubs.GameServer
{
    public class ServerUserRecord
    {
        public string SaveData { get; set; }
        public List<string> Purchases { get; set; } = new List<string>();
    }

    /// <summary>Answers from GameServer.json under Application.persistentDataPath, rewritten on every change.</summary>
    public class GameServerClient
    {
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "GameServer.json"); }
        }

        public bool HasUser(string userName)
        {
            return Read().ContainsKey(userName);
        }

        /// <summary>Registers a new user and returns its name, a number counting up from 1.</summary>
        public string CreateUser()
        {
            var users = Read();
            string name = (users.Count + 1).ToString();
            users[name] = new ServerUserRecord();
            Write(users);
            return name;
        }

        public string GetSaveData(string userName)
        {
            return Read()[userName].SaveData;
        }

        public void WriteSaveData(string userName, string saveData)
        {
            var users = Read();
            users[userName].SaveData = saveData;
            Write(users);
        }

        public void WritePurchase(string userName, string purchase)
        {
            var users = Read();
            users[userName].Purchases.Add(purchase);
            Write(users);
        }

        public List<string> GetPurchases(string userName)
        {
            return Read()[userName].Purchases;
        }

        private static Dictionary<string, ServerUserRecord> Read()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, ServerUserRecord>();
            return JsonSerializer.Deserialize<Dictionary<string, ServerUserRecord>>(File.ReadAllText(FilePath));
        }

        private static void Write(Dictionary<string, ServerUserRecord> users)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(users));
        }
    }
}
