using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A texture drawn about its centre, or one frame at a time from an animated sheet of rows and
    /// columns of equal frames.
    /// </summary>
    public class Sprite
    {
        string assetName;
        public Texture2D texture;
        public Vector2 Position;
        public Vector2 Scale = Vector2.One;
        public Vector2 Origin;
        public float Opacity = 1f;

        bool animated;
        int columns, frameWidth, frameHeight, frameCount;
        float framesPerSecond;
        int frame;
        TimeSpan frameTime;
        bool playing;
        bool loop = true;
        int playsLeft;

        public Sprite(string assetName)
        {
            this.assetName = assetName;
        }

        /// <summary>
        /// An animated sheet: frameCount frames of frameWidth by frameHeight, laid out row by row
        /// over rows and columns, played at framesPerSecond. It loops until Play says otherwise.
        /// </summary>
        public Sprite(string assetName, int rows, int columns, int frameWidth, int frameHeight, int frameCount, float framesPerSecond)
        {
            this.assetName = assetName;
            this.columns = columns;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
            this.frameCount = Math.Min(frameCount, rows * columns);
            this.framesPerSecond = framesPerSecond;
            animated = true;
            playing = true;
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(assetName);
            if (!animated)
            {
                frameWidth = texture.Width;
                frameHeight = texture.Height;
            }
            Origin = new Vector2(frameWidth / 2f, frameHeight / 2f);
        }

        /// <summary>
        /// Plays the sheet from its first frame through times times and stops on the last frame,
        /// or repeats for as long as loop is set.
        /// </summary>
        public void Play(int times, bool loop)
        {
            frame = 0;
            frameTime = TimeSpan.Zero;
            playsLeft = times;
            this.loop = loop;
            playing = true;
        }

        public void Update(GameTime gameTime)
        {
            if (!animated || !playing || framesPerSecond <= 0)
                return;
            frameTime += gameTime.ElapsedGameTime;
            TimeSpan perFrame = TimeSpan.FromSeconds(1 / framesPerSecond);
            while (playing && frameTime >= perFrame)
            {
                frameTime -= perFrame;
                frame++;
                if (frame < frameCount)
                    continue;
                if (!loop && --playsLeft <= 0)
                {
                    frame = frameCount - 1;
                    playing = false;
                }
                else
                    frame = 0;
            }
        }

        Rectangle Source
        {
            get { return new Rectangle(frame % Math.Max(columns, 1) * frameWidth, frame / Math.Max(columns, 1) * frameHeight, frameWidth, frameHeight); }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, Position, Color.White);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, Color color)
        {
            spriteBatch.Draw(texture, position, Source, color * Opacity, 0f, Origin, Scale, SpriteEffects.None, 0f);
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle destination, Color color)
        {
            spriteBatch.Draw(texture, destination, Source, color * Opacity);
        }
    }
}
