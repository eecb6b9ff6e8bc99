using System;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// A first-person camera with a position, a yaw and a pitch. In transition mode it eases
    /// toward its desired position and yaw at Speed each update.
    /// </summary>
    public class Camera3D
    {
        public enum CameraMode { player, transition, Frontal, Back }

        public CameraMode currMode = CameraMode.player;
        public Matrix viewMatrix;
        public Matrix projectionMatrix;
        protected Matrix cameraRotation = Matrix.Identity;
        protected float yaw;
        protected float pitch;
        Vector3 position;

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector3 DesiredPosition { get; set; }

        public float Yaw
        {
            get { return yaw; }
            set { yaw = value; }
        }

        public float DesiredYaw { get; set; }

        /// <summary>
        /// The share of the remaining way covered in one update while transitioning.
        /// </summary>
        public float Speed { get; set; }

        /// <summary>
        /// Turns the camera to look from its position at the target.
        /// </summary>
        public Vector3 Target
        {
            set
            {
                Vector3 direction = Vector3.Normalize(value - position);
                yaw = (float)Math.Atan2(-direction.X, -direction.Z);
                pitch = (float)Math.Asin(direction.Y);
            }
        }

        public Camera3D()
        {
            Speed = 0.15f;
        }

        protected void ResetCamera()
        {
            position = Vector3.Zero;
            DesiredPosition = Vector3.Zero;
            yaw = pitch = 0;
            DesiredYaw = 0;
            currMode = CameraMode.player;
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, (float)GameManager.widthOfScreen / GameManager.heightOfScreen, 0.01f, 200f);
            UpdateViewMatrix(Matrix.Identity);
        }

        protected void MoveCamera(Vector3 amount)
        {
            position += amount;
        }

        protected void UpdateViewMatrix(Matrix chasedObjectsWorld)
        {
            if (currMode == CameraMode.transition)
            {
                position = Vector3.Lerp(position, DesiredPosition, Speed);
                if (Vector3.Distance(position, DesiredPosition) < 0.0001f)
                    position = DesiredPosition;
                yaw = MathHelper.Lerp(yaw, DesiredYaw, Speed);
                if (Math.Abs(DesiredYaw - yaw) < 0.00001f)
                    yaw = DesiredYaw;
            }
            cameraRotation = Matrix.CreateFromYawPitchRoll(yaw, pitch, 0);
            viewMatrix = Matrix.CreateLookAt(position, position + cameraRotation.Forward, cameraRotation.Up);
        }
    }

    public static class Movement
    {
        /// <summary>
        /// True once the position is within one step (speed) of the target.
        /// </summary>
        public static bool IsAtTarget3D(Vector3 position, Vector3 target, float speed)
        {
            return Vector3.Distance(position, target) <= speed;
        }
    }
}
