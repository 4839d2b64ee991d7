/*
 * Writes the current game version, prefixed with V, into a label once at start.
 */
using Assets.Scripts.Controllers;

using UnityEngine;

namespace Assets.Scripts.UI.LoadingUi
{
    public class UiGameVersionLabel : MonoBehaviour
    {
        public UILabel VersionLabel;

        void Start()
        {
            VersionLabel.text = "V" + GameVersionInfo.CurrentVersion;
        }
    }
}
