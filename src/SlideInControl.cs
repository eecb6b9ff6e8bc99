using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace Bible_Trivia_AE
{
    /// <summary>
    /// A button prompt that slides from start to end while fading in, and slides back while fading
    /// out once disengaged or held back.
    /// </summary>
    public class SlideInControl
    {
        public enum ButtonType { dpad, back, x, y, a, b, start };

        Vector2 position, start, end;
        public ButtonType myButton = ButtonType.a;
        public string myString = "";
        float opacity = 1.0f;
        TimeSpan delta = TimeSpan.Zero;
        public bool engaged = true;
        Color myColor = Color.White;
        Text.Justification just = Text.Justification.left;
        public bool offScreen = false;
        public bool holdBack = false;

        public SlideInControl(ButtonType button, string myString, Vector2 start, Vector2 end)
        {
            this.myButton = button;
            this.myString = myString;
            this.start = start;
            this.end = end;
        }

        public SlideInControl(ButtonType button, string myString, Vector2 start, Vector2 end, Color color)
        {
            this.myButton = button;
            this.myString = myString;
            this.start = start;
            this.end = end;
            this.myColor = color;
        }

        public SlideInControl(ButtonType button, string myString, Vector2 start, Vector2 end, Color color, Text.Justification just)
        {
            this.myButton = button;
            this.myString = myString;
            this.start = start;
            this.end = end;
            this.myColor = color;
            this.just = just;
        }

        public void Update(GameTime gameTime)
        {
            if (engaged && !holdBack)
            {
                // Delta runs at double speed and is clamped to 0..0.5 s, so delta*2 spans 0..1 as
                // the lerp factor; at 60 fps one step adds about 0.033 s, about 15 frames to
                // arrive.
                delta += TimeSpan.FromSeconds(gameTime.ElapsedGameTime.TotalSeconds * 2);
                delta = TimeSpan.FromSeconds(MathHelper.Clamp((float)delta.TotalSeconds, 0.0f, 0.5f));
                // Position and opacity share one factor, so the prompt is fully opaque exactly
                // when it reaches end.
                position = Vector2.Lerp(start, end, (float)delta.TotalSeconds * 2);
                opacity = MathHelper.Lerp(0.0f, 1.0f, (float)delta.TotalSeconds * 2);
            }
            else if(!holdBack)
            {
                // Disengaged prompts run the same curve backwards; offScreen is set only once
                // delta clamps to exactly zero.
                delta -= TimeSpan.FromSeconds(gameTime.ElapsedGameTime.TotalSeconds * 2);
                delta = TimeSpan.FromSeconds(MathHelper.Clamp((float)delta.TotalSeconds, 0.0f, 0.5f));
                position = Vector2.Lerp(start, end, (float)delta.TotalSeconds * 2);
                opacity = MathHelper.Lerp(0.0f, 1.0f, (float)delta.TotalSeconds * 2);
                if (delta == TimeSpan.Zero)
                    offScreen = true;
            }
            else
            {
                // Held-back prompts slide out the same way even while engaged, but stay in
                // currentControls because only ControlsReady swaps the list.
                delta -= TimeSpan.FromSeconds(gameTime.ElapsedGameTime.TotalSeconds * 2);
                delta = TimeSpan.FromSeconds(MathHelper.Clamp((float)delta.TotalSeconds, 0.0f, 0.5f));
                position = Vector2.Lerp(start, end, (float)delta.TotalSeconds * 2);
                opacity = MathHelper.Lerp(0.0f, 1.0f, (float)delta.TotalSeconds * 2);
                if (delta == TimeSpan.Zero)
                    offScreen = true;
            }
        }

        /// <summary>
        /// Only left and right justification draw anything; any other justification leaves the
        /// prompt invisible.
        /// </summary>
        public void Draw(SpriteBatch batch, Sprite icon)
        {
            icon.Scale = new Vector2(.35f);

            if (just == Text.Justification.left)
            {
                icon.Draw(batch, position, Color.White * opacity);
                // Label text sits 25 px past the icon, on the side set by the justification, and
                // fades with the same opacity.
                GameManager.gameText["Controls"].Draw(myString, position + new Vector2(25, 3), myColor * opacity, 0f, Text.Justification.left);
            }
            else if (just == Text.Justification.right)
            {
                icon.Draw(batch, position, Color.White * opacity);
                GameManager.gameText["Controls"].Draw(myString, position + new Vector2(-25, 3), myColor * opacity, 0f, Text.Justification.right);
            }
        }

        public void Draw(SpriteBatch batch, Sprite icon, Vector2 scale)
        {
            icon.Scale = scale;

            if (just == Text.Justification.left)
            {
                icon.Draw(batch, position, Color.White * opacity);
                GameManager.gameText["Controls"].Draw(myString, position + new Vector2(25, 3), myColor * opacity, 0f, Text.Justification.left);
            }
            else if (just == Text.Justification.right)
            {
                icon.Draw(batch, position, Color.White * opacity);
                GameManager.gameText["Controls"].Draw(myString, position + new Vector2(-25, 3), myColor * opacity, 0f, Text.Justification.right);
            }
        }

        /// <summary>
        /// The icon offset moves only the icon, not the label, so a differently sized icon can be
        /// aligned to the text.
        /// </summary>
        public void Draw(SpriteBatch batch, Sprite icon, Vector2 scale, Vector2 iconOffset)
        {
            icon.Scale = scale;
            
            if (just == Text.Justification.left)
            {
                icon.Draw(batch, position + iconOffset, Color.White * opacity);
                GameManager.gameText["Controls"].Draw(myString, position + new Vector2(25, 3), myColor * opacity, 0f, Text.Justification.left);
            }
            else if (just == Text.Justification.right)
            {
                icon.Draw(batch, position + iconOffset, Color.White * opacity);
                GameManager.gameText["Controls"].Draw(myString, position + new Vector2(-25, 3), myColor * opacity, 0f, Text.Justification.right);
            }

        }
    }
}
