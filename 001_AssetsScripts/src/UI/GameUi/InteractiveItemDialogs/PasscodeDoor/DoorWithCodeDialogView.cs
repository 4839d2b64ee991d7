/*
 * Drives a keypad dialog for a door with a passcode. Keypad buttons append characters through
 * AddSymbol and then call KeypadPressed, which checks the entry once it reaches the door's
 * PasswordLength and then opens or closes the door. The entry is kept only in
 * PasscodeUiLabel.text, and the sprite color shows the result. The ImTeleport show parameter picks
 * which button panel is visible; on the teleport panel, Enter also teleports through the door's
 * TeleportToScene component when the door is open.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.InteractiveItemDialogs.PasscodeDoor
{
    public class DoorWithCodeDialogView : UiBaseDialogView
    {
        public UILabel PasscodeUiLabel;
        public UISprite PasscodeUiSprite;
        public GameObject TeleportButtonsPanel;
        public GameObject EnterButton;
        public GameObject CloseButton;
        public GameObject NotTeleportButtonsPanel;
        public GameObject CloseButton2;

        DoorWithCode _door;
        /// <summary>
        /// Set only by the presence of the ImTeleport key in ShowParams; the key's value is never
        /// read.
        /// </summary>
        bool _imTeleport ;

        /// <summary>
        /// Sprite color captured at initialization and restored while the entry is still
        /// incomplete.
        /// </summary>
        Color _standartColor;

        protected override void OnInitialize()
        {
            _door = ShowParams["door"] as DoorWithCode;
            if(ShowParams.ContainsKey("ImTeleport"))
            {
                _imTeleport = true;
            }
            if(_imTeleport == true)
            {
                TeleportButtonsPanel.SetActive(true);
                NotTeleportButtonsPanel.SetActive(false);
            }
            else
            {
                TeleportButtonsPanel.SetActive(false);
                NotTeleportButtonsPanel.SetActive(true);
            }
            UIEventListener.Get(CloseButton).onClick += OnCloseButtonClicked;
            UIEventListener.Get(CloseButton2).onClick += OnCloseButtonClicked;
            UIEventListener.Get(EnterButton).onClick += OnEnterButtonClicked;

            _standartColor = PasscodeUiSprite.color;
            PasscodeUiLabel.text = string.Empty;

            // For a door that is already open, the label shows the stored password and the sprite
            // turns green, so reopening the dialog displays the solved state.
            if(_door.IsOpen == true)
            {
                PasscodeUiLabel.text = _door.Password;
                PasscodeUiSprite.color = _door.IsOpen ? Color.green : Color.red;
            }
        }


        void OnEnterButtonClicked(GameObject go)
        {            
            AnimatedClose();
			if (_door.IsOpen && _imTeleport == true) {
				_door.GetComponent<TeleportToScene>().Teleport();
			}
        }

        void OnCloseButtonClicked(GameObject go)
        {
            AnimatedClose();
        }

        public void KeypadPressed()
        {
            if(_door.IsOpen == false)
            {
                // The check runs only when the entry length equals PasswordLength exactly; e.g.
                // with a four-character password, three typed characters reset the color and the
                // fourth triggers the comparison.
                if (PasscodeUiLabel.text.Length == _door.PasswordLength)
                {
                    if(PasscodeUiLabel.text == _door.Password)
                    {
                        _door.Open();
                    }
                    else
                    {
                        // A wrong full entry calls Close and shows red. The characters stay in the
                        // label, and AddSymbol accepts no more, until DeleteLastSymbol removes
                        // some.
                        _door.Close();
                    }
                    PasscodeUiSprite.color = _door.IsOpen ? Color.green : Color.red;
                }
                else
                {
                    PasscodeUiSprite.color = _standartColor;
                }
            }
        }

        public void AddSymbol(char symbol)
        {
            if (PasscodeUiLabel.text.Length < _door.PasswordLength)
            {
                PasscodeUiLabel.text += symbol;
            }
        }

        /// <summary>
        /// Removes the last character unless the door is open or the entry is empty, so an open
        /// door keeps its displayed password.
        /// </summary>
        public void DeleteLastSymbol()
        {
            if(_door.IsOpen == false && PasscodeUiLabel.text.Length > 0)
            {
                string text = PasscodeUiLabel.text;
                text = text.Remove(text.Length - 1);
                PasscodeUiLabel.text = text;
            }
        }
    }
}
