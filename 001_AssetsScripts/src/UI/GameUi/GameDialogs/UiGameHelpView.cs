/*
 * Two-level help browser: a grid of category buttons leads to a grid of topic buttons, and a topic
 * click spawns that topic's content under ContentPlacer. InitializeResources fixes the category
 * and topic keys. Buttons carry the raw key in ButtonMessage and show its localized text. Category
 * buttons are made once per category, while topic buttons form one shared pool that is relabeled
 * or hidden for each category. _screenState records which level is visible so the back button can
 * step up one level. _playerLock records whether opening the view locked player movement, so
 * closing undoes only that lock.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.UI.UiHelpScripts;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class UiGameHelpView : UiBaseDialogView
    {
        #region Fields

        public GameObject CloseWindowButton;
        public GameObject BackButton;
        public GameObject ContentPlacer;

        public UIGrid CategoryButtonsGrid;
        public UIGrid CategoryItemsGrid;

        public GameObject ButtonPrefab;

        /// <summary>
        /// Category keys. A category's index here is also its index into _categoryItems.
        /// </summary>
        private List<string> _categoryList;
        /// <summary>
        /// Topic keys per category, filled by AddItem.
        /// </summary>
        private List<List<string>> _categoryItems;
        /// <summary>
        /// Pool of topic buttons reused by every category.
        /// </summary>
        private List<ButtonController> _itemsButtons;

        private int _selectedCategory;

        private HelpScreenState _screenState;

        private GameObject _spawnedHelpScreen;

        /// <summary>
        /// True only when this view set the movement lock itself, so CloseWindow leaves alone a
        /// lock that was already on.
        /// </summary>
        private bool _playerLock;

        #endregion

        #region UiGameHelpView Members

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(BackButton).onClick += BackButtonClicked;

            // Locks movement only if it was not already locked.
            if (!GameManager.LevelManager.Player.PlayerMovementController.Locked)
            {
                GameManager.LevelManager.Player.PlayerMovementController.Locked = true;
                _playerLock = true;
            }

            _selectedCategory = 0;

            InitializeResources();
            SpawnButtons();

            ShowCategories();
        }

        private void InitializeResources()
        {
            _categoryList = new List<string>()
                                {
                                    "help_cat-resource_mining",
                                    "help_cat-hunt",
                                    "help_cat-resource_conversion",
                                    "help_cat-building",
                                    "help_cat-interaction_with_objects",
                                    "help_cat-car",
                                    "help_cat-weapon"
                                };

            _categoryItems = new List<List<string>>();

            AddItem("help_resource_mining-stone", 0);
            AddItem("help_resource_mining-wood", 0);
            AddItem("help_resource_mining-meat", 0);
            AddItem("help_resource_mining-cloth", 0);
            AddItem("help_resource_mining-ore", 0);
            AddItem("help_resource_mining-water", 0);

            AddItem("help_hunt-common", 1);
            AddItem("help_hunt-paw_button", 1);

            AddItem("help_resource_conversion-campfire", 2);
            AddItem("help_resource_conversion-furnace", 2);
            AddItem("help_resource_conversion-well", 2);

            AddItem("help_building-foundation", 3);
            AddItem("help_building-walls", 3);
            AddItem("help_building-floor", 3);
            AddItem("help_building-destroy_elements", 3);

            AddItem("help_interaction-common", 4);
            AddItem("help_interaction-interior", 4);

            AddItem("help_car-common", 5);
            AddItem("help_car-gasoline", 5);
            AddItem("help_car-parts", 5);

            AddItem("help_weapons-knife", 6);
            AddItem("help_weapons-ax", 6);
            AddItem("help_weapons-crowbar", 6);
            AddItem("help_weapons-bow", 6);
            AddItem("help_weapons-pistol", 6);
            AddItem("help_weapons-rifle", 6);
        }

        /// <summary>
        /// Adds at most one new inner list per call, so indices must arrive in ascending order with
        /// no gaps. On an empty list, index 0 creates list 0. Jumping from index 0 straight to 2
        /// would create only list 1, and indexing [2] would then fail.
        /// </summary>
        private void AddItem(string itemName, int listInd)
        {
            if (_categoryItems.Count < listInd + 1)
                _categoryItems.Add(new List<string>());

            _categoryItems[listInd].Add(itemName);
        }

        /// <summary>
        /// The topic pool size is the length of the longest category list. With the lists above
        /// that is 6 (resource mining and weapons), so six topic buttons exist and smaller
        /// categories hide the rest.
        /// </summary>
        private void SpawnButtons()
        {
            foreach (var category in _categoryList)
            {
                GameObject btn = NGUITools.AddChild(CategoryButtonsGrid.gameObject, ButtonPrefab);
                var buttonController = btn.GetComponent<ButtonController>();
                buttonController.ButtonMessage = category;
                buttonController.Label.text = Localization.Get(category);
                UIEventListener.Get(btn).onClick += OnCategoryClicked;
            }

            var maxItems = 0;
            _itemsButtons = new List<ButtonController>();

            foreach (var itemList in _categoryItems)
            {
                if (itemList.Count > maxItems)
                    maxItems = itemList.Count;
            }

            for (var i = 0; i < maxItems; i++)
            {
                GameObject btn = NGUITools.AddChild(CategoryItemsGrid.gameObject, ButtonPrefab);
                var buttonController = btn.GetComponent<ButtonController>();
                // Pool buttons start with no key; ShowCategoryItems assigns one before a button is
                // shown.
                buttonController.ButtonMessage = string.Empty;
                _itemsButtons.Add(buttonController);
                UIEventListener.Get(btn).onClick += OnItemClicked;
            }
        }

        private void OnCategoryClicked(GameObject go)
        {
            // ButtonMessage holds the unlocalized category key, which IndexOf maps back to the
            // category index.
            var catName = go.GetComponent<ButtonController>().ButtonMessage;

            CategoryButtonsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.Items;

            _selectedCategory = _categoryList.IndexOf(catName);

            ShowCategoryItems(_selectedCategory);
            BackButton.gameObject.SetActive(true);
        }

        private void ShowCategories()
        {
            _screenState = HelpScreenState.Categories;

            CategoryItemsGrid.gameObject.SetActive(false);
            CategoryButtonsGrid.gameObject.SetActive(true);
            CategoryButtonsGrid.Reposition();
            BackButton.SetActive(false);
        }

        /// <summary>
        /// Walks the whole pool. The first itemList.Count buttons get this category's keys and
        /// labels, and the rest are hidden. For example, the hunt category has 2 topics, so buttons
        /// 0 and 1 show and buttons 2 to 5 are hidden.
        /// </summary>
        private void ShowCategoryItems(int catIndex)
        {
            CategoryItemsGrid.gameObject.SetActive(true);
            var itemList = _categoryItems[catIndex];

            for (var i = 0; i < _itemsButtons.Count; i++)
            {
                if (i < itemList.Count)
                {
                    _itemsButtons[i].gameObject.SetActive(true);
                    _itemsButtons[i].ButtonMessage = itemList[i];
                    _itemsButtons[i].Label.text = Localization.Get(itemList[i]);
                }
                else
                    _itemsButtons[i].gameObject.SetActive(false);
            }

            // Repositions after the active buttons change so the layout matches the new set.
            CategoryItemsGrid.Reposition();
        }

        private void OnItemClicked(GameObject go)
        {
            var itemName = go.GetComponent<ButtonController>().ButtonMessage;
            // The topic key is also the resource reference the content is created from.
            _spawnedHelpScreen = GameResourcesManager.AddChildFromReference(ContentPlacer, itemName);

            CategoryItemsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.SelectedItem;
        }

        /// <summary>
        /// In SelectedItem state, the spawned content is destroyed and the same category's topics
        /// return. In Items state, the view goes back to categories. The Categories state has no
        /// case because the back button is hidden there.
        /// </summary>
        private void BackButtonClicked(GameObject go)
        {
            switch (_screenState)
            {
                case HelpScreenState.SelectedItem:
                    if (_spawnedHelpScreen != null)
                        Destroy(_spawnedHelpScreen);

                    _screenState = HelpScreenState.Items;
                    ShowCategoryItems(_selectedCategory);
                    break;
                case HelpScreenState.Items:
                    BackButton.gameObject.SetActive(false);
                    ShowCategories();
                    break;
            }
        }

        private void CloseWindow(GameObject go)
        {
            // Releases the movement lock only if this view took it in OnInitialize.
            if (_playerLock) GameManager.LevelManager.Player.PlayerMovementController.Locked = false;

            CurrentScreen.SwitchToPreviousScreenMode();
            AnimatedClose();
        }

        #endregion
    }
}
