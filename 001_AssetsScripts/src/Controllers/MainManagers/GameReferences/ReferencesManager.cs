using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
    /// <summary>
    /// The game's JSON data texts by reference name. A text that is absent is left out; only the
    /// debug save is normally absent.
    /// </summary>
    public class ReferencesManager
    {
        public Dictionary<string, string> References { get; private set; }

        public ReferencesManager()
        {
            References = new Dictionary<string, string>();
            foreach (ReferencesNames name in Enum.GetValues(typeof(ReferencesNames)))
            {
                var asset = Resources.Load<TextAsset>("References/" + name);
                if (asset != null)
                {
                    References[name.ToString()] = asset.text;
                }
            }
        }

        /// <summary>
        /// A save shipped with the data replaces the player's own on Continue.
        /// </summary>
        public bool HaveSavedGameForDebug
        {
            get { return References.ContainsKey(ReferencesNames.SaveGameTest.ToString()); }
        }

        public string GetReference(ReferencesNames name)
        {
            return References[name.ToString()];
        }
    }
}
