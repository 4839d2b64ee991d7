/*
 * Turns a world object into a mineable resource. Init reads a template for ProducerType to draw
 * product amounts and a hit size. Each hit with a mining tool takes one random product slot and
 * removes the hit size scaled by the tool's wood or stone factor. The result goes to the player's
 * inventory along with achievement and skill progress. Empty slots are removed, and a producer set
 * to self-destruct unregisters itself, waits a second and destroys its GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.ResourceProducerModels;
using UnityEngine;
using FactoryManager = Assets.Scripts.Models.FactoryManager;


namespace Assets.Scripts.Controllers.World
{
    public class ResourceProducer : HitableProducer
    {
        public ResourceProducerType ProducerType;
        /// <summary>
        /// Each entry pairs an item with the amount still left in that slot.
        /// </summary>
        public override List<KeyValuePair<ItemBase, int>/*item, size*/> Products { get; set; }
        public override int ProductSize { get; set; }
        public int GlobalId { get; set; }
        private bool _initialized;
        private double _timeToRefresh;
        public bool OnDestroyState { get; set; }
        public bool SelfDestroyWhenEmpty { get; set; }
        private PlayerViewController _player;

        /// <summary>
        /// The base class is initialized before SetSettings, and the player reference is taken from
        /// the level manager.
        /// </summary>
        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            SetSettings();
            _initialized = true;
            _player = gameManager.LevelManager.Player;
        }


        /// <summary>
        /// Does nothing unless the weapon is an ItemTool and at least one product slot remains.
        /// </summary>
        public override void Hit(ItemBase weaponItem, float damageFactor)
        {
            var tool = weaponItem as ItemTool;
            if (tool != null && Products.Count > 0)
            {
                if (tool.IsMining)
                {
                    int idx = Random.Range(0, Products.Count);
                    var product = Products[idx];

                    float modifier;

                    if (ProducerType == ResourceProducerType.Tree || ProducerType == ResourceProducerType.WoodLogs)
                    {
                        modifier = tool.WoodMiningFactor;
                    }
                    else
                    {
                        modifier = tool.StoneMiningFactor;
                    }

                    // Example: ProductSize 4 with a WoodMiningFactor of 1.5 gives a hit of 6
                    // units.
                    var fullHit = (int)System.Math.Round(ProductSize*modifier);

                    var res = Produce(product, idx, fullHit);

                    if (res != null && res.Amount > 0)
                    {
                        _player.InventoryController.PlayerInventory.AddItem(res);
                        _player.PlayerUiController.ShowItemAddedText(res);

                        //achievs
                        if (res.Item.Names.Contains("wood"))
                        {
                            GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Lumberjack, res.Amount);
                        }
                        else if (res.Item.Names.Contains("stone"))
                        {
                            GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Miner, res.Amount);
                        }

                        //skill
                        _player.PlayerStatsController.Skills.UpgradableStats["Strength"].AddPoints(0.05f);
                        _player.PlayerStatsController.Skills.UpgradableStats["Agility"].AddPoints(0.025f);
                    }
                }
                else
                {
                    _player.PlayerUiController.ShowLogText(Localization.Get("wrong_mining_instrument"));
                }
            }
        }

        public override MaterialType GetMaterialType()
        {
            if (ProducerType == ResourceProducerType.Tree || ProducerType == ResourceProducerType.WoodLogs)
            {
                return MaterialType.Wood;
            }
            else
            {
                return MaterialType.Stone;
            }
        }

        /// <summary>
        /// The amount is capped at what the slot holds. With 5 left and a hit of 6, it returns 5
        /// and removes the slot; with 10 left, the slot keeps 4 and 6 is returned.
        /// </summary>
        public override ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count)
        {
            if (item.Value > 0)
            {
                var remains = item.Value - count;

                if (remains <= 0)
                {
                    count = item.Value;
                    // Removing the slot shifts later indices down, so idx is not used after this.
                    Products.RemoveAt(idx); // remove empty slot
                    DestroyEmptyIfNeeded();
                }
                else
                {
                    Products[idx] = new KeyValuePair<ItemBase, int>(item.Key, remains);
                }

                return new ItemHolder(item.Key, count, 1f);
            }
            else
            {
                DestroyEmptyIfNeeded();
                return null;//no items 
            }
        }

        public void DestroyObject()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Self-destruction starts only when the template allows it and no slots are left.
        /// </summary>
        private void DestroyEmptyIfNeeded()
        {
            if (SelfDestroyWhenEmpty == false || Products.Count > 0)
            {
                return;
            }

            StartCoroutine(SelfDestroy());
        }

        private void SetSettings()
        {
            var producerTemplate = FactoryManager.ResourceProducerTemplatesPool.GetTemplate(ProducerType);

            //set products
            Products = new List<KeyValuePair<ItemBase, int>>();//item, size
            foreach (var resource in producerTemplate.Resources)
            {
                // Int Range excludes its upper bound, so each slot holds Min to Max - 1.
                Products.Add(new KeyValuePair<ItemBase, int>(FactoryManager.ItemBasePool.GetItem(resource.Key), Random.Range(resource.Value.Min, resource.Value.Max)));
            }

            // The + 1 makes Max reachable, so the hit size is drawn from Min to Max inclusive.
            ProductSize = Random.Range(producerTemplate.ProductSize.Min, producerTemplate.ProductSize.Max + 1);
            SelfDestroyWhenEmpty = producerTemplate.SelfDestroyWhenEmpty;
        }

        /// <summary>
        /// The producer is unregistered from WorldObjectsCreator and flagged at once, but the
        /// GameObject is destroyed only one second later.
        /// </summary>
        private IEnumerator SelfDestroy()
        {
            this.GameManager.LevelManager.WorldObjectsCreator.RemoveResourceSpawner(this);

            OnDestroyState = true;
            yield return new WaitForSeconds(1f);
            DestroyObject();
        }
    }
}
