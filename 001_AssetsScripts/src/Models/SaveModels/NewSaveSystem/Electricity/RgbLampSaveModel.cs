/*
 * Saved state of an RGB lamp: the colour it shows.
 */
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    public class RgbLampSaveModel : BaseSceneSaveModel
    {
        public Color LampColor;
    }
}
