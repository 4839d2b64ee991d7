/*
 * Tracks whether a loot container has been opened and saves that state under the object's
 * GlobalIDComponent id. Init finds the child LootInventoryBox and the id component, and GetModel
 * and SetModel rely on them, so Init has to run first. When a save is loaded, a point opened
 * longer ago than Cooldown minutes becomes lootable again; otherwise its reward is removed from
 * the box.
 */
using System;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using UnityEngine;


namespace Assets.Scripts.Controllers.World.Loot
{
    [RequireComponent(typeof(GlobalIDComponent))]
    public class LootPoint : BaseSceneObject,  IInitializable
    {
        public GlobalIDComponent GlobalId { get; private set; }
        private bool _looted;
        public DateTime _lastOpenTime;
        /// <summary>
        /// Minutes, measured with local wall-clock time, before an opened point becomes lootable
        /// again after loading.
        /// </summary>
        public int Cooldown = 120;

        private LootInventoryBox _lootInventory;

        public void Init(GameManager gameManager)
        {
            GlobalId = GetComponent<GlobalIDComponent>();

            _lootInventory = GetComponentInChildren<LootInventoryBox>();
            if (_lootInventory != null)
            {
                _lootInventory.Init(gameManager, this);
            }
        }

        /// <summary>
        /// Only the first opening records a time, so later openings do not restart the cooldown.
        /// </summary>
        public void LootBoxOpened()
        {
            if (_looted == false)
            {
                _looted = true;
                _lastOpenTime = DateTime.Now;
            }
        }

        /// <summary>
        /// An unlooted point produces no save data and returns null.
        /// </summary>
        public override BaseSceneSaveModel GetModel()
        {
            if (_looted == false)
            {
                return null;
            }

            Models.SaveModels.NewSaveSystem.StaticEnviroment.LootPointSaveModel data = new Models.SaveModels.NewSaveSystem.StaticEnviroment.LootPointSaveModel();

            data.WorldId = GlobalId.WorldId;
            data.Looted = _looted;
            data.LastOpentTime = _lastOpenTime;

            return data;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            var data = saveModel as Models.SaveModels.NewSaveSystem.StaticEnviroment.LootPointSaveModel;

            if (data != null)
            {
                _looted = data.Looted;
                _lastOpenTime = data.LastOpentTime;

                if (_looted)
                {
                    // Example with Cooldown 120: opened 150 minutes ago, the point resets; opened
                    // 90 minutes ago, it stays looted and the reward is removed.
                    var totalMinutes = DateTime.Now.Subtract(_lastOpenTime).TotalMinutes;

                    if (totalMinutes > Cooldown)
                    {
                        _looted = false;
                    }
                    else
                    {
                        _lootInventory.RemoveReward();
                    }
                }

            }
         
        }
    }
}
