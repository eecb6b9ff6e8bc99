using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A 3D camera that is moved and turned with the gamepad thumbsticks
    /// while it is in the player, frontal or back view.
    /// </summary>
    public class BTEACam : Camera3D
    {
        #region Constructors

        public BTEACam()
            : base()
        {
            ResetCamera();
        }

        #endregion

        #region Update Methods

        /// <summary>
        /// Handles thumbstick input to move the camera around.
        /// </summary>
        public void HandleInput(PlayerIndex index)
        {
            #region Thumbsticks

            // Stick input moves the camera in the player, frontal and back modes; a transition
            // ignores the sticks.
            if (currMode == CameraMode.player || currMode == CameraMode.Frontal || currMode == CameraMode.Back)
            {
                Vector2 leftThumb = GameManager.input.ThumbStickPosition(index, false);
                Vector2 rightThumb = GameManager.input.ThumbStickPosition(index, true);

                // The stick Y axis is inverted so that pushing up moves along the forward vector.
                MoveCamera(cameraRotation.Forward * -leftThumb.Y);
                MoveCamera(cameraRotation.Right * leftThumb.X);
                // Right stick turns at 0.1 per full deflection per call, both axes inverted.
                yaw += rightThumb.X * -.1f;
                pitch += rightThumb.Y * -.1f;
            }
            #endregion
        }

        public virtual void Update(Matrix chasedObjectsWorld)
        {
            UpdateViewMatrix(chasedObjectsWorld);
        }
        #endregion
    }
}
