using UnityEngine;

namespace Assets.Scripts.UI.GameUi.InteractiveItemDialogs.PasscodeDoor
{
    /// <summary>
    /// Appends this key's Symbol to the dialog's code entry when pressed, and has the dialog check
    /// the entry.
    /// </summary>
    public class KeypadButton : MonoBehaviour
    {
        public DoorWithCodeDialogView View;
        public char Symbol;

        public void OnButtonPressed()
        {
            View.AddSymbol(Symbol);
            View.KeypadPressed();
        }

    }
}
