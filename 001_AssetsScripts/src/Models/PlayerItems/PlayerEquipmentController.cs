/*
 * Switches the player between item controllers, each bound to a hands rig, according to the item
 * picked in a quick slot, and forwards input and per-frame updates to whichever controller is
 * current. Initialize must run first: it caches the player and builds every controller on a child
 * object. Consumables, blueprints and notes are used up or read on the spot and never change the
 * controller. Other items pick a controller by item type. SetCurrentItemController is the single
 * switch point: it disables the outgoing controller and remembers it and its selected item so
 * BackToPreviousItem can restore them.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.SpecialItems;
using Assets.Scripts.Models.PlayerItems.HandsControllers;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems
{
	public class PlayerEquipmentController : MonoBehaviour
	{
		/// <summary>
		/// Hands rigs assigned in the Inspector; each is handed to one or more item controllers in
		/// InitializeItemControllers.
		/// </summary>
		public BaseHandsController NoHands;
		public BaseHandsController EmptyHands;
		public BaseHandsController MeleeHands;
		public BaseHandsController PistolHands;
		public BaseHandsController RifleHands;
		public BaseHandsController BowHands;
		public BaseHandsController RodHands;
		/// <summary>
		/// Child object created at runtime that owns every item controller component.
		/// </summary>
		GameObject _itemControllersCarrier;
		BaseItemController _emptyItemController;
		BaseItemController _meleeItemController;
		BaseItemController _pistolItemController;
		BaseItemController _rifleItemController;
		BaseItemController _bowItemController;
		BaseItemController _rocketLauncherItemController;
		BaseItemController _rodItemController;
		BaseItemController _groundplacedItemController;
		BaseItemController _farmingItemController;
		BaseItemController _constructionItemController;
		BaseItemController _constructionPlanItemController;
		BaseItemController _carItemController;
		BaseItemController _grabItemController;
		/// <summary>
		/// Null after Initialize until the first switch; the input forwarders and UseItem read it,
		/// so a controller must be chosen (for example with SetEmptyHands) before they are called.
		/// </summary>
		BaseItemController _currentItemController;
		/// <summary>
		/// Outgoing controller and its selected item, saved on every switch and read back by
		/// BackToPreviousItem.
		/// </summary>
		BaseItemController _previousItemController;
		ItemHolder _prevSelectedItem;
		GameManager _gameManager;
		PlayerViewController _player;
		public Action<ItemFirearm, int, int, ItemAmmo> OnAmmoChange;

		/// <summary>
		/// Set to None in Initialize; nothing else in this class changes it.
		/// </summary>
		public SelectedItemState State { get; private set; }

		/// <summary>
		/// Checked only when an ItemConstruction is picked; ItemConstructionCustom and
		/// ItemConstructionPlan ignore it.
		/// </summary>
		public bool CanBuild { get; set; }

		/// <summary>
		/// Has to run before any other member, because it sets the player reference and creates the
		/// controllers. It does not choose a current controller.
		/// </summary>
		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
			_player = _gameManager.LevelManager.Player;
			State = SelectedItemState.None;
			InitializeItemControllers();
		}

		/// <summary>
		/// Hands are initialized first, and then each controller is added to the carrier and bound
		/// to its rig. Ground-placed, farming, construction, plan and grab controllers all share
		/// EmptyHands. Car and rocket launcher use NoHands.
		/// </summary>
		void InitializeItemControllers()
		{
			_itemControllersCarrier = new GameObject("ItemControllers");
			_itemControllersCarrier.transform.parent = transform;
			_itemControllersCarrier.transform.localPosition = Vector3.zero;
			_itemControllersCarrier.transform.localScale = Vector3.one;

			NoHands.Initialize();
			EmptyHands.Initialize();
			MeleeHands.Initialize();
			PistolHands.Initialize();
			RifleHands.Initialize();
			BowHands.Initialize();
			RodHands.Initialize();

			_emptyItemController = _itemControllersCarrier.AddComponent<EmptyItemController>();
			_emptyItemController.Initialize(_gameManager, EmptyHands);

			_meleeItemController = _itemControllersCarrier.AddComponent<MeleeItemController>();
			_meleeItemController.Initialize(_gameManager, MeleeHands);

			_pistolItemController = _itemControllersCarrier.AddComponent<PistolItemController>();
			_pistolItemController.Initialize(_gameManager, PistolHands);

			_rifleItemController = _itemControllersCarrier.AddComponent<RifleItemController>();
			_rifleItemController.Initialize(_gameManager, RifleHands);

			_groundplacedItemController = _itemControllersCarrier.AddComponent<GroundplacedItemController>();
			_groundplacedItemController.Initialize(_gameManager, EmptyHands);

			_farmingItemController = _itemControllersCarrier.AddComponent<FarmingItemController>();
			_farmingItemController.Initialize(_gameManager, EmptyHands);

			_constructionItemController = _itemControllersCarrier.AddComponent<ConstructionItemController>();
			_constructionItemController.Initialize(_gameManager, EmptyHands);

			_constructionPlanItemController = _itemControllersCarrier.AddComponent<ConstructionPlanItemController>();
			_constructionPlanItemController.Initialize(_gameManager, EmptyHands);

			_carItemController = _itemControllersCarrier.AddComponent<CarItemController>();
			_carItemController.Initialize(_gameManager, NoHands);

			_bowItemController = _itemControllersCarrier.AddComponent<BowItemController>();
			_bowItemController.Initialize(_gameManager, BowHands);

			_rocketLauncherItemController = _itemControllersCarrier.AddComponent<RocketLauncherItemController>();
			_rocketLauncherItemController.Initialize(_gameManager, NoHands);

			_rodItemController = _itemControllersCarrier.AddComponent<RodItemController>();
			_rodItemController.Initialize(_gameManager, RodHands);

			_grabItemController = _itemControllersCarrier.AddComponent<GrabItemController>();
			_grabItemController.Initialize(_gameManager, EmptyHands);
		}

		/// <summary>
		/// A breakable item whose condition is 0.05 or lower is rejected (0.04 fails, 0.06 passes).
		/// Underwater, only items flagged IsUsedUnderwater pass. On land, every item that clears
		/// the condition test passes.
		/// </summary>
		bool CanSelectItem(ItemHolder itemHolder)
		{
			if (itemHolder.Item.IsBreakable && itemHolder.Condition <= 0.05)
			{
				return false;
			}

			if (_player.PlayerStatsController.IsUnderWater)
			{
				if (itemHolder.Item.IsUsedUnderwater)
					return true;
				else
					return false;
			}
			else
				return true;
		}

		/// <summary>
		/// An empty slot (null holder or null item) drops to empty hands. A rejected item leaves
		/// the current selection as it is.
		/// </summary>
		public void OnQuickSlotClicked(ItemHolder itemHolder)
		{
			if (itemHolder == null || itemHolder.Item == null)
			{
				SetEmptyHands();
				return;
			}

			if (CanSelectItem(itemHolder))
				UseItem(itemHolder);
		}

		/// <summary>
		/// Applies one unit to the player's stats and decrements Amount. It then turns each
		/// LeaveAfterUse entry into a new holder. If the inventory refuses it, that holder is
		/// dropped into the world through the equipment panel's drop place. Returns false, and does
		/// nothing, when the item is not consumable or Amount is 0.
		/// </summary>
		public bool UseConsumableItem(ItemHolder itemHolder)
		{
			if (itemHolder.Item.IsConsumable && itemHolder.Amount > 0)
			{
				var cons = itemHolder.Item as ItemConsumable;
				_player.PlayerStatsController.ItemUsed(cons);
				itemHolder.Amount--;
				if (cons.LeaveAfterUse != null)
				{
					foreach (var prod in cons.LeaveAfterUse)
					{
						var newItem = FactoryManager.ItemHolderFactory.GetItem(prod.Key, prod.Value, 1f);
						if (!_player.InventoryController.PlayerInventory.AddItem(newItem))
						{
							_player.PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(newItem, Vector3.zero);
						}
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true only when a controller was switched for a handy, ground-placed or
		/// construction item. Consumables, blueprints and notes return false and keep the current
		/// hands. A consumable with Amount 0 is not consumed and falls through to the selection
		/// step below.
		/// </summary>
		bool UseItem(ItemHolder itemHolder)
		{
			if (itemHolder.Item.IsConsumable)
			{
				if (UseConsumableItem(itemHolder))
				{
					return false;
				}
			}else
			if (itemHolder.Item is ItemBlueprint)
			{
				if (UseBlueprint(itemHolder))
				{
					return false;
				}
			}else
			if (itemHolder.Item is ItemNote)
			{
				var itemNote = itemHolder.Item as ItemNote;
				// Shows the note as a dialog with localized title and subtitle; the note is not
				// equipped.
				var dialog = _gameManager.DisplayManager.ShowDialogView("NoteDialogView", null) as UiNoteDialogView;
				dialog.SetText(Localization.Get(itemNote.Title), Localization.Get(itemNote.Subtitle));
				return false;
			}

			// Compared by reference, so picking the holder that is already selected changes
			// nothing.
			if (itemHolder != _currentItemController.SelectedItem)
			{
				if (itemHolder.Item is ItemHandy)
				{
					var itemHandy = itemHolder.Item as ItemHandy;
					// A handy item without an in-hand prefab gets no controller, and the method
					// falls through to return false.
					if (!string.IsNullOrEmpty(itemHandy.InHandPrefab))
					{
						if (itemHandy is ItemFirearm)
						{
							var firearm = itemHandy as ItemFirearm;
							// Only pistol, rifle and rocket launcher categories pick a controller.
							// A firearm of another category selects nothing but still reaches
							// return true.
							if (firearm.Category == WeaponCategory.Pistol)
							{
								SetCurrentItemController(_pistolItemController);
								_currentItemController.ItemWasSelected(itemHolder);
							}
							if (firearm.Category == WeaponCategory.Rifle)
							{
								SetCurrentItemController(_rifleItemController);
								_currentItemController.ItemWasSelected(itemHolder);
							}
							if (firearm.Category == WeaponCategory.RocketLauncher)
							{
								SetCurrentItemController(_rocketLauncherItemController);
								_rocketLauncherItemController.ItemWasSelected(itemHolder);
							}
						}
						// Tools and torches both use the melee controller.
						if (itemHandy is ItemTool)
						{
							SetCurrentItemController(_meleeItemController);
							_currentItemController.ItemWasSelected(itemHolder);
						}
						if (itemHandy is ItemTorch)
						{
							SetCurrentItemController(_meleeItemController);
							_currentItemController.ItemWasSelected(itemHolder);
						}
						if (itemHandy is ItemBow)
						{
							SetCurrentItemController(_bowItemController);
							_currentItemController.ItemWasSelected(itemHolder);
						}
						if (itemHandy is ItemFishingRod)
						{
							SetCurrentItemController(_rodItemController);
							_currentItemController.ItemWasSelected(itemHolder);
						}
						return true;
					}
				}
				else if (itemHolder.Item is ItemGroundPlaced)
				{
					// Farming items are a kind of ground-placed item, so they are tested first to
					// get their own controller.
					if (itemHolder.Item is ItemFarming)
					{
						SetCurrentItemController(_farmingItemController);
						_currentItemController.ItemWasSelected(itemHolder);
						return true;
					}
					else
					{
						SetCurrentItemController(_groundplacedItemController);
						_currentItemController.ItemWasSelected(itemHolder);
						return true;
					}
				}
				else if (itemHolder.Item is ItemConstruction)
				{
					if (CanBuild)
					{
						SetCurrentItemController(_constructionItemController);
						_currentItemController.ItemWasSelected(itemHolder);
						return true;
					}
					else
						return false;
				}
				else if (itemHolder.Item is ItemConstructionCustom)
				{
					SetCurrentItemController(_constructionItemController);
					_currentItemController.ItemWasSelected(itemHolder);
					return true;
				}
				else if (itemHolder.Item is ItemConstructionPlan)
				{
					// The plan controller is selected, but the method still reaches return false.
					SetCurrentItemController(_constructionPlanItemController);
					_currentItemController.ItemWasSelected(itemHolder);
				}

			}
			return false;
		}

		/// <summary>
		/// The blueprint's item is learned, and one unit consumed, only when the craft panel
		/// accepts it. The result is also stored in the player's blueprint data and logged. Returns
		/// true for every blueprint whether or not it was learned, so UseItem stops there.
		/// </summary>
		bool UseBlueprint(ItemHolder itemHolder)
		{
			if (itemHolder.Item is ItemBlueprint)
			{
				var bluePrint = itemHolder.Item as ItemBlueprint;
				if (_player.PlayerUiController.GameScreenView.CraftPanel.AddLearnedItem(FactoryManager.ItemBasePool.GetItem(bluePrint.Item)))
				{
					itemHolder.Amount -= 1;
					_player.PlayerStatsController.BlueprintsData.AddLearnedBlueprint(bluePrint.Item);
					_gameManager.LevelManager.Player.PlayerUiController.ShowLogText(string.Format("{0} : {1}", Localization.Get("you_learn_blueprint"), Localization.Get(bluePrint.LocalizedName)));
				}
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Once the quick slots panel has no active item but the current controller still holds
		/// one, the player falls back to empty hands.
		/// </summary>
		public void UpdateItem()
		{
			if (!_player.PlayerUiController.GameScreenView.QuickSlotsPanel.HasActiveItem())
				if (_currentItemController.SelectedItem != null)
					SetEmptyHands();
		}

		/// <summary>
		/// The click handlers below only delegate to the current controller, so its type decides
		/// what each input does.
		/// </summary>
		public void AttackClicked()
		{
			_currentItemController.AttackClicked();
		}

		public void ReloadClicked()
		{
			_currentItemController.ReloadClicked();
		}

		public void PlusClicked()
		{
			_currentItemController.PlusClicked();
		}

		public void MinusClicked()
		{
			_currentItemController.MinusClicked();
		}

		public void RotateClicked()
		{
			_currentItemController.RotateClicked();
		}

		public void GridClicked(bool state)
		{
			_currentItemController.GridClicked(state);
		}

		public void ShowItemMenuClicked()
		{
			_currentItemController.ShowItemMenuClicked();
		}

		public void ReloadFinished()
		{
			_currentItemController.ReloadFinished();
		}

		public BaseItemController GetCurrentItemController()
		{
			return _currentItemController;
		}

		/// <summary>
		/// The outgoing controller is disabled and saved with its selected item before the swap.
		/// Only the empty controller is given its selection (null) here. For any other controller
		/// the caller must call ItemWasSelected right after.
		/// </summary>
		void SetCurrentItemController(BaseItemController itemController)
		{
			if (_currentItemController != null)
			{
				_prevSelectedItem = _currentItemController.SelectedItem;
				_previousItemController = _currentItemController;
				_currentItemController.DisableController();
			}
					
			_currentItemController = itemController;
			if (_currentItemController == _emptyItemController)
			{
				_emptyItemController.ItemWasSelected(null);
			}
		}

		/// <summary>
		/// The car controller gets a null selection and the NoHands rig.
		/// </summary>
		public void SetCarHands()
		{
			SetCurrentItemController(_carItemController);
			_carItemController.ItemWasSelected(null);
		}

		/// <summary>
		/// Called when the player goes underwater. It drops to empty hands only if the held item is
		/// not usable underwater.
		/// </summary>
		public void UnderwaterOn()
		{
			if (_currentItemController.SelectedItem != null)
				if (!_currentItemController.SelectedItem.Item.IsUsedUnderwater)
					SetEmptyHands();
		}

		/// <summary>
		/// Also saves the current controller and item as the previous ones, so BackToPreviousItem
		/// can return to them.
		/// </summary>
		public void SetEmptyHands()
		{
			SetCurrentItemController(_emptyItemController);
		}

		public void DisableCurrentController()
		{
			_currentItemController.DisableController();
		}

		public void EnableCurrentController()
		{
			_currentItemController.EnableController();
		}

		public void BackToPreviousItem()
		{
			// Read before switching, because SetCurrentItemController overwrites _prevSelectedItem
			// with the item being left.
			var prevItem = _prevSelectedItem;
			SetCurrentItemController(_previousItemController);
			_currentItemController.ItemWasSelected(prevItem);
		}

		/// <summary>
		/// The current controller is ticked each frame only while the player camera is enabled.
		/// Controllers get no update before the first switch.
		/// </summary>
		void Update()
		{
			if (_currentItemController != null)
				if (_player.PlayerCameraFxController.PlayerCamera.enabled)
					_currentItemController.ManualUpdate(Time.deltaTime);
		}

		/// <summary>
		/// Swaps to the grab controller with a null selection, then passes the grabbed object's
		/// transform to it.
		/// </summary>
		public void GrabItem(GameObject grabGameObject)
		{
			SetCurrentItemController(_grabItemController);
			_grabItemController.ItemWasSelected(null);
			((GrabItemController)_grabItemController).SetGrabbedItem(grabGameObject.transform);
		}

		/// <summary>
		/// Forwards an attack click only while the grab controller is current, and reports whether
		/// it was.
		/// </summary>
		public bool StopGrabItem()
		{
			if (_currentItemController is GrabItemController)
			{
				_currentItemController.AttackClicked();
				return true;
			}
			return false;
		}
	}
}
