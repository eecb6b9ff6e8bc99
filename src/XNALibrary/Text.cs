using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A SpriteFont drawn with the game's sprite batch, inside the caller's Begin and End.
    /// </summary>
    public class Text
    {
        public enum Justification { left, Center, right }

        SpriteFont font;

        public Text(string fontAsset)
        {
            font = GameManager.content.Load<SpriteFont>(fontAsset);
        }

        public void Draw(string text, Vector2 position, Color color)
        {
            Draw(text, position, Vector2.One, color, 0f, Justification.left);
        }

        public void Draw(string text, Vector2 position, Color color, float rotation, Justification just)
        {
            Draw(text, position, Vector2.One, color, rotation, just);
        }

        /// <summary>
        /// Left puts the text's left edge at position, Center its middle, right its right edge.
        /// </summary>
        public void Draw(string text, Vector2 position, Vector2 scale, Color color, float rotation, Justification just)
        {
            Vector2 size = font.MeasureString(text);
            Vector2 origin = Vector2.Zero;
            if (just == Justification.Center)
                origin = size / 2;
            else if (just == Justification.right)
                origin = new Vector2(size.X, 0);
            GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, SpriteEffects.None, 0f);
        }
    }
}
