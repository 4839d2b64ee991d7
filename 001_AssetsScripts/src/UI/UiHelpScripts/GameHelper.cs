using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    public static class GameHelper
    {
        public static float ConstrainToPlusMinusOne(float value)
        {
            return Mathf.Clamp(value, -1f, 1f);
        }

        /// <summary>
        /// Sizes the sprite to the given height at its own aspect, narrowed to maxWidth when it
        /// would be wider.
        /// </summary>
        public static void SetSpriteSizeByHeight(UISprite sprite, int height, int maxWidth)
        {
            sprite.MakePixelPerfect();
            float aspect = (float)sprite.width / sprite.height;
            int width = Mathf.RoundToInt(height * aspect);
            if (width > maxWidth)
            {
                width = maxWidth;
                height = Mathf.RoundToInt(maxWidth / aspect);
            }
            sprite.width = width;
            sprite.height = height;
        }
    }
}
