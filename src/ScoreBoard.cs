/*
 * Holds the fields for one score panel: an avatar background sprite, an avatar animation and
 * renderer, a render target for the rendered avatar, and red and green score highlight sprites.
 * The constructor, LoadContent and Draw contain no statements.
 */
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace Bible_Trivia_AE
{
    public class ScoreBoard
    {
        //Avatar
        Sprite avatarBack = new Sprite("Choose Players//avatar background");
        private AvatarAnimation anim;
        Vector2 position;

        private AvatarRenderer renderer;
        /// <summary>
        /// An XNA render target, which is a texture that drawing can be redirected into.
        /// </summary>
        private RenderTarget2D myPlayerRendered;
        private Sprite redBack = new Sprite(@"Misc//highlight for score red");
        private Sprite greenBack = new Sprite(@"Misc//highlight for score green");

        public ScoreBoard(Vector2 pos, Player player)
        {
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
        }

        public void Draw(SpriteBatch sprBatch, PrimitiveBatch primBatch)
        {
        }
    }
}
