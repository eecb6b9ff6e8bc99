// Stand-in for MonoGame's Video and VideoPlayer, which throw on DesktopGL. It is compiled into the
// game, where it takes the place of MonoGame's types. A video here is a placeholder with a length
// and no pictures: the player plays it for that length and hands out a blank frame.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public class Video
    {
        public TimeSpan Duration;
    }

    public class VideoPlayer
    {
        Video video;
        readonly Stopwatch clock = new Stopwatch();
        Texture2D frame;

        public MediaState State
        {
            get { return video != null && clock.Elapsed < video.Duration ? MediaState.Playing : MediaState.Stopped; }
        }

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        public Texture2D GetTexture()
        {
            if (frame == null)
                frame = new Texture2D(XNALibrary.GameManager.graphics.GraphicsDevice, 1, 1);
            return frame;
        }
    }
}
