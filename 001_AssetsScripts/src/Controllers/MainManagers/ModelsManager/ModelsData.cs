/*
 * Parses the game's JSON reference texts into static lookup tables of item, producer, recipe,
 * plant, animal, building, settings-preset and shop models, plus a single world-time model.
 * Initialize stores the GameManager and runs the loaders in a fixed sequence. Each loader fetches
 * one text from the ReferencesManager, wraps it in a JSONObject, converts a node to a key/value
 * map and builds one model per entry, keyed by its JSON key. Because the tables are static, a load
 * through any instance is visible everywhere. Loading again overwrites entries by key without
 * removing keys that are no longer present.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models;
using Assets.Scripts.Models.BaseBuildingModels;
using Assets.Scripts.Models.Descriptions;
using Assets.Scripts.Models.GameSettings;
using Assets.Scripts.Models.GameWorldData;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.SpecialItems;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Controllers.MainManagers.ModelsManager
{
    public class ModelsData {
        /// <summary>
        /// Items grouped by category key such as "tools" or "ammo". Each category maps an item's
        /// JSON key to its model, and the whole table is filled by InitializeItems.
        /// </summary>
        public static Dictionary<string, Dictionary<string, ItemBase>> Items = new Dictionary<string, Dictionary<string, ItemBase>>();
        /// <summary>
        /// Flat index built from Items once every category is stored. Each entry of an item's Names
        /// list points to that item, so one item can appear under several names.
        /// </summary>
        public static Dictionary<string, ItemBase> AllItems = new Dictionary<string, ItemBase>();
        
        /// <summary>
        /// Keyed by template key; DefaultPrefab is filled in at load time from a separate JSON
        /// node.
        /// </summary>
        public static Dictionary<string, ProducerTemplate> ProducerTemplates = new Dictionary<string, ProducerTemplate>();
 
        public static Dictionary<string, ConversionRecipe> ConversionRecipe = new Dictionary<string, ConversionRecipe>();

        public static Dictionary<string, AnimalTemplate> AnimalTemplates = new Dictionary<string, AnimalTemplate>();
        
        public static Dictionary<string, PlantModel> PlantTemplates = new Dictionary<string, PlantModel>();
        
        public static Dictionary<string, BaseBuildingModel> BaseBuildingModels = new Dictionary<string, BaseBuildingModel>();
        
        public static Dictionary<string, GameSettingsPreset> GameSettingsPresets = new Dictionary<string, GameSettingsPreset>();

        /// <summary>
        /// Filled from the "shop_items" node but kept apart from Items, so the AllItems index never
        /// contains shop packages.
        /// </summary>
        public static Dictionary<string, ItemShopPackageOfItems> ShopItems = new Dictionary<string, ItemShopPackageOfItems>();

        /// <summary>
        /// Null until InitGameWorldData runs, and replaced rather than merged each time it runs.
        /// </summary>
        public static GameWorldTimeData GameWorldData;
        
        /// <summary>
        /// Read by every loader and null until Initialize sets it, so calling a public loader
        /// directly before Initialize fails with a null reference.
        /// </summary>
        private GameManager _gameManager;

        /// <summary>
        /// _gameManager must be set before the loaders run, because each one reads its source text
        /// through ReferencesManager. Items are built first, and every other loader is independent
        /// of them.
        /// </summary>
        public void Initialize(GameManager gameManager) {
            _gameManager = gameManager;
            InitializeItems();
            InitProducerTemplates();
            InitConversionRecipes();
            InitPlantTemplates();
            InitAnimalTemplates();
            InitBaseBuildingModels();
            InitGameSettingsPresets();
            InitGameWorldData();
        }

        /// <summary>
        /// Reads the "Items" text through the References indexer, while the other loaders use
        /// GetReference. Categories are filled one at a time: each JSON node gets a fresh
        /// dictionary, every entry is built by that category's own GetModel, and the finished
        /// dictionary replaces Items[category]. "special" and the shop packages are handled after
        /// the regular categories, and AllItems is built last because it needs every category in
        /// place.
        /// </summary>
        public void InitializeItems() {
            var jsonItems = new JSONObject(_gameManager.ReferencesManager.References["Items"]);
            var dict = jsonItems["tools"].ConvertToDictStringObject();
            // A new dictionary is created for each category, because Items keeps the reference and
            // reusing one dictionary would mix categories together.
            var dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemTool.GetModel(node.Value);
            }

            Items["tools"] = dictItems;
            dict = jsonItems["firearms"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemFirearm.GetModel(node.Value);
            }

            Items["firearms"] = dictItems;
            dict = jsonItems["ammo"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemAmmo.GetModel(node.Value);
            }

            Items["ammo"] = dictItems;
            dict = jsonItems["furniture"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemFurniture.GetModel(node.Value);
            }

            Items["furniture"] = dictItems;
            dict = jsonItems["decor"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemDecor.GetModel(node.Value);
            }

            Items["decor"] = dictItems;
            dict = jsonItems["clothing"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemClothing.GetModel(node.Value);
            }

            Items["clothing"] = dictItems;
            dict = jsonItems["resources"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemResource.GetModel(node.Value);
            }

            Items["resources"] = dictItems;
            dict = jsonItems["food"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemFood.GetModel(node.Value);
            }

            Items["food"] = dictItems;
            dict = jsonItems["construction"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemConstruction.GetModel(node.Value);
            }

            Items["construction"] = dictItems;
            
            dict = jsonItems["construction_custom"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemConstructionCustom.GetModel(node.Value);
            }

            Items["construction_custom"] = dictItems;
            dict = jsonItems["convertors"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemConvertor.GetModel(node.Value);
            }

            Items["convertors"] = dictItems;
            dict = jsonItems["medical"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemMedical.GetModel(node.Value);
            }

            Items["medical"] = dictItems;
            dict = jsonItems["seeds"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemSeed.GetModel(node.Value);
            }

            Items["seeds"] = dictItems;
            dict = jsonItems["farming"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemFarming.GetModel(node.Value);
            }

            Items["farming"] = dictItems;
            dict = jsonItems["spare_parts"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemSparePart.GetModel(node.Value);
            }

            Items["spare_parts"] = dictItems;
            dict = jsonItems["fluid_cans"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemFluidCan.GetModel(node.Value);
            }

            Items["fluid_cans"] = dictItems;
            dict = jsonItems["liquids"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemLiquid.GetModel(node.Value);
            }

            Items["liquids"] = dictItems;
            dict = jsonItems["notes"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemNote.GetModel(node.Value);
            }

            Items["notes"] = dictItems;
            dict = jsonItems["blueprints"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            foreach (var node in dict) {
                dictItems[node.Key] = ItemBlueprint.GetModel(node.Value);
            }

            Items["blueprints"] = dictItems;
            // "special" is not iterated like the others. Six fixed keys are looked up, each built
            // with its own model type, so any other entries in this JSON node are ignored.
            var specialDict = jsonItems["special"].ConvertToDictStringObject();
            dictItems = new Dictionary<string, ItemBase>();
            dictItems["bow"] = ItemBow.GetModel(specialDict["bow"]);
            dictItems["arrow"] = ItemArrow.GetModel(specialDict["arrow"]);
            dictItems["fishing_rod"] = ItemFishingRod.GetModel(specialDict["fishing_rod"]);
            dictItems["torch"] = ItemTorch.GetModel(specialDict["torch"]);
            dictItems["rocket"] = ItemRocket.GetModel(specialDict["rocket"]);
            // rocket_launcher is built as an ordinary firearm model but filed under "special", not
            // under "firearms".
            dictItems["rocket_launcher"] = ItemFirearm.GetModel(specialDict["rocket_launcher"]);
            Items["special"] = dictItems;
            // Written straight into ShopItems by package key, with no entry in Items.
            dict = jsonItems["shop_items"].ConvertToDictStringObject();
            foreach (var node in dict) {
                ShopItems[node.Key] = ItemShopPackageOfItems.GetModel(node.Value);
            }

            // If two items list the same name, the one visited later overwrites the earlier one,
            // so only one survives in AllItems. For example, a name listed by both a "tools" item
            // and a "decor" item resolves to whichever of those categories Items enumerates last.
            foreach (var dic in Items.Values) {
                foreach(var item in dic.Values) {
                    foreach(var name in item.Names) {
                        AllItems[name] = item;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one ProducerTemplate per entry of the "templates" node, then attaches a prefab
        /// name from the "default_prefabs" node under the same key.
        /// </summary>
        public void InitProducerTemplates() {
            JSONObject list = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.ProducerTemplates));
            var dict = list["templates"].ConvertToDictStringObject();
            foreach (var node in dict) {
                ProducerTemplates[node.Key] = new ProducerTemplate(node.Value);
                // A template without a matching key in default_prefabs gets string.Empty rather
                // than null. For example, templates {a, b} with default_prefabs {a: "P"} give
                // a.DefaultPrefab = "P" and b.DefaultPrefab = "".
                ProducerTemplates[node.Key].DefaultPrefab = (!list["default_prefabs"].HasField(node.Key)) ? string.Empty : list["default_prefabs"][node.Key].str;
            }
        }

        public void InitConversionRecipes() {
            JSONObject list = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.Recipes));
            // The whole Recipes text is one map from recipe key to recipe data, with no wrapping
            // node.
            var dict = list.ConvertToDictStringObject();
            foreach (var node in dict) {
                ConversionRecipe[node.Key] = new ConversionRecipe(node.Value);
            }
        }

        public void InitPlantTemplates() {
            JSONObject list = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.PlantsData));
            var dict = list.ConvertToDictStringObject();
            foreach (var node in dict) {
                // Plant models also receive their JSON key, as building models do below, whereas
                // animal and producer templates get only the node.
                PlantTemplates[node.Key] = new PlantModel(node.Value, node.Key);
            }
        }

        public void InitBaseBuildingModels() {
            JSONObject list = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.BaseBuildings));
            var dict = list.ConvertToDictStringObject();
            foreach (var node in dict) {
                BaseBuildingModels[node.Key] = new BaseBuildingModel(node.Value, node.Key);
            }
        }
        
        public void InitAnimalTemplates() {
            JSONObject list = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.Animals));
            var dict = list.ConvertToDictStringObject();
            foreach (var node in dict) {
                AnimalTemplates[node.Key] = new AnimalTemplate(node.Value);
            }
        }
        
        public void InitGameSettingsPresets() {
            JSONObject list = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.GameSettingsPresets));
            var dict = list.ConvertToDictStringObject();
            foreach (var node in dict) {
                // Every preset is built with string.Empty as its second argument.
                GameSettingsPresets[node.Key] = new GameSettingsPreset(node.Value, string.Empty);
            }
        }

        /// <summary>
        /// Private and reached only through Initialize, unlike the other loaders.
        /// </summary>
        private void InitGameWorldData() {
            var gameWorldTimeData = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.GameWorldTimeData));
            GameWorldData = new GameWorldTimeData(gameWorldTimeData);
        }
    }
}
