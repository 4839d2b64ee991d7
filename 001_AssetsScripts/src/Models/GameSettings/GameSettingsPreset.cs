/*
 * Holds one named preset of graphics, audio and control settings. It is read from JSON, and ToJson
 * writes it back in the same shape, so the constructor can read a saved preset again.
 */
using System.Globalization;

namespace Assets.Scripts.Models.GameSettings
{
    /// <summary>
    /// Graphics, audio and control settings. Levels are whole numbers, amounts and volumes 0..1,
    /// and ControlSensivity 0..4.
    /// </summary>
    public class GameSettingsPreset
    {
        public string Name;
        public int GraphicsQuality;
        public int WaterQuality;
        public int SunShafts;
        public float DrawDistance;
        public float GrassAmount;
        public float MusicVolume;
        public float SoundVolume;
        public float ControlSensivity;

        public GameSettingsPreset(JSONObject json, string presetName)
        {
            // The name is not part of the JSON: the caller supplies it, and ToJson leaves it out.
            Name = presetName;
            // Level fields arrive as JSON numbers and are truncated to int by the cast.
            GraphicsQuality = (int)json["graphics_quality"].n;
            WaterQuality = (int)json["water_quality"].n;
            SunShafts = (int)json["sun_shafts"].n;
            DrawDistance = json["draw_distance"].n;
            GrassAmount = json["grass_amount"].n;
            MusicVolume = json["music_volume"].n;
            SoundVolume = json["sound_volume"].n;
            ControlSensivity = json["control_sensivity"].n;
        }

        /// <summary>
        /// The same fields the constructor reads.
        /// </summary>
        public string ToJson()
        {
            // InvariantCulture makes floats print with a dot, for example 0.5 rather than 0,5
            // under some locales, so the output stays valid JSON; the doubled braces are literal
            // braces in the format string.
            return string.Format(CultureInfo.InvariantCulture,
                "{{\"graphics_quality\":{0},\"water_quality\":{1},\"sun_shafts\":{2},\"draw_distance\":{3},\"grass_amount\":{4},\"music_volume\":{5},\"sound_volume\":{6},\"control_sensivity\":{7}}}",
                GraphicsQuality, WaterQuality, SunShafts, DrawDistance, GrassAmount, MusicVolume, SoundVolume, ControlSensivity);
        }
    }
}
