// Build-time side of the video stand-in (stubs/Video/Video.cs): the content build writes a
// placeholder video's length with this type, and the game reads it back as its Video.
using System;
using Microsoft.Xna.Framework.Content;

namespace Stubs
{
    [ContentSerializerRuntimeType("Microsoft.Xna.Framework.Media.Video, BibleTriviaAE")]
    public class VideoPlaceholder
    {
        public TimeSpan Duration;
    }
}
