/*
 * Runs a base building as it is built with hammer hits. Initialize sets the resources still owed
 * at 70% of the model's cost and a per-hit payment step at 10%. Every hammer hit then takes up to
 * one step of each owed resource from the player's inventory. The building switches between three
 * child roots (template, construction and finished), with exactly one active in each state. Once
 * nothing is owed, the next hammer hit shows the finished building. The IHitable members other
 * than Hit return fixed values, so the building has no hit points of its own.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.BaseBuildingModels;
using Assets.Scripts.Models.Items;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.BaseBuildings
{
    public class BaseBuilding : MonoBehaviour, IHitable
    {
        public GameObject TemplateRoot;
        public GameObject ConstructionRoot;
        public GameObject BuildingRoot;
        [HideInInspector]
        public Transform CachedTransform;
        private GameManager _gameManager;
        private PlayerViewController _player;

        private BaseBuildingModel _model;
        /// <summary>
        /// Amount of each resource still owed. An entry is removed once it reaches zero, so an
        /// empty dictionary means the building is paid for.
        /// </summary>
        private Dictionary<string, int> _resourcesRemains;
        /// <summary>
        /// Largest amount of each resource that a single hammer hit may take.
        /// </summary>
        private Dictionary<string, int> _resourcesRemoveStep;
        private int _lastRemovedResId;
        private bool _initialized;

        /// <summary>
        /// All three roots are hidden here, so the caller must pick a state afterwards. This must
        /// run before Hit or GetConstructionProgress, which both read the dictionaries built here.
        /// </summary>
        public void Initialize(GameManager gameManager, BaseBuildingModel model)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;
            CachedTransform = transform;
            TemplateRoot.SetActive(false);
            ConstructionRoot.SetActive(false);
            BuildingRoot.SetActive(false);
            _model = model;
            _resourcesRemains = new Dictionary<string, int>();
            _resourcesRemoveStep = new Dictionary<string, int>();
            foreach (string resName in _model.ResourcesToBuild.Keys)
            {
                // Both values are rounded up. A cost of 10 wood gives 7 owed and a step of 1, and
                // a cost of 5 gives ceil(3.5) = 4 owed and a step of ceil(0.5) = 1.
                _resourcesRemains[resName] = Mathf.CeilToInt(_model.ResourcesToBuild[resName] * 0.7f);
                _resourcesRemoveStep[resName] = Mathf.CeilToInt(_model.ResourcesToBuild[resName] * 0.1f);
            }
            _initialized = true;
        }

        public void SwitchToTemplateState()
        {
            TemplateRoot.SetActive(true);
            BuildingRoot.SetActive(false);
            ConstructionRoot.SetActive(false);
        }

        public void SwitchToConstructionState()
        {
            TemplateRoot.SetActive(false);
            BuildingRoot.SetActive(false);
            ConstructionRoot.SetActive(true);
        }

        public void SwitchToBuildingPlacedState()
        {
            TemplateRoot.SetActive(false);
            BuildingRoot.SetActive(true);
            ConstructionRoot.SetActive(false);
        }

        /// <summary>
        /// Progress is (full cost - owed) / full cost over all resources together, so it starts at
        /// 0.3 rather than 0. With a cost of 10 wood and 4 still owed, it is (10 - 4) / 10 = 0.6.
        /// </summary>
        public float GetConstructionProgress()
        {
            int totalResources = 0;
            foreach (var resource in _model.ResourcesToBuild)
            {
                totalResources += resource.Value;
            }
            int resourcesRemains = 0;
            foreach (var resource in _resourcesRemains)
            {
                resourcesRemains += resource.Value;
            }
            return (float)(totalResources - resourcesRemains) / totalResources;
        }

        #region IHitable implementation

        /// <summary>
        /// Only items whose names include "hammer" have any effect. Every other item, and any
        /// damage coefficient, is ignored.
        /// </summary>
        public void Hit(ItemBase item, float damageCoeff)
        {
            if (item.Names.Contains("hammer"))
            {
                if (_resourcesRemains.Count > 0)
                {
                    // Payments are gathered first and deducted after the loop, because changing
                    // _resourcesRemains while it is being enumerated would throw.
                    Dictionary<string, int> removedResources = new Dictionary<string, int>();
                    foreach (var res in _resourcesRemains)
                    {
                        int amountInInventory = _player.InventoryController.PlayerInventory.GetAmountResourceByName(res.Key);
                        int amountForRemove = _resourcesRemoveStep[res.Key];
                        // The last payment is capped at what is still owed. With 2 owed and a step
                        // of 3, only 2 are taken.
                        if (res.Value < amountForRemove)
                        {
                            amountForRemove = res.Value;
                        }
                        if (amountInInventory >= amountForRemove)
                        {
                            removedResources[res.Key] = amountForRemove;
                            _player.InventoryController.PlayerInventory.RemoveAmountResourceByName(res.Key, amountForRemove);
                        }
                        else if (amountInInventory > 0)
                        {
                            // A player holding less than one step pays whatever they have of that
                            // resource. A player holding none pays nothing for it.
                            removedResources[res.Key] = amountInInventory;
                            _player.InventoryController.PlayerInventory.RemoveAmountResourceByName(res.Key, amountInInventory);
                        }
                    }
                    if (removedResources.Count > 0)
                    {
                        foreach (var removedResource in removedResources)
                        {
                            _resourcesRemains[removedResource.Key] -= removedResource.Value;
                            if (_resourcesRemains[removedResource.Key] <= 0)
                            {
                                _resourcesRemains.Remove(removedResource.Key);
                            }
                        }
                    }
                    // The info panel is refreshed after every hammer hit, even when nothing was
                    // paid.
                    _player.PlayerUiController.ShowBaseBuildingInfo(this);
                }
                else if(!BuildingRoot.activeSelf)
                {
                    // This line is only reached by a hammer hit that comes after everything is
                    // paid, so the hit that pays the last resource does not finish the building on
                    // its own.
                    SwitchToBuildingPlacedState();
                }
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        /// <summary>
        /// The building has no health: the new value is ignored, both HP getters return -1, and
        /// NeedShowDamage is false.
        /// </summary>
        public void SetMaxHp(float newHp)
        {
        }

        public float GetMaxHp()
        {
            return -1.0f;
        }

        public float GetHp()
        {
            return -1.0f;
        }

        public bool NeedShowDamage()
        {
            return false;
        }

        #endregion
    }
}
