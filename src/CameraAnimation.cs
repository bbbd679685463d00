/*
 * Moves the shared camera Fe.camera from where it stood when the component was built to a
 * viewpoint set diagonally off a target, easing position, direction and up together. The
 * constructor computes the goal through SetCamera, which turns the node's up vector into an axis
 * label with FindAxis. Each Update then blends the start and the goal by the progress value and
 * rebuilds the view matrix. Progress grows by Fe.par.DollyInSpeed on each update, and once it
 * passes the end the component disposes itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _3D_FileExplorer
{
    class CameraAnimation : DrawableGameComponent
    {
        private Vector3 position;
        private Vector3 up;
        private Vector3 direction;

        // current values of animation start.
        private Vector3 oldCameraPosition = Fe.camera.cameraPosition;
        /// <summary>
        /// Field initializers run before the constructor body, so these capture the camera as it
        /// stands when the component is created, before SetCamera computes the goal.
        /// </summary>
        private Vector3 oldCameraDirection = Fe.camera.cameraDirection;
        private Vector3 oldCameraUp = Fe.camera.cameraUp;

        private float animationProgress = 0;

        public CameraAnimation(Camera camera, Vector3 target, float distance, Vector3 nodeUp, Game game, Boolean animate)
            : base(game)
        {
            // With animation off, progress starts at 1, so the first Update already blends fully
            // to the goal and the next one disposes the component.
            if (!animate) animationProgress = 1; // disable animation.
            SetCamera(target, distance, nodeUp);
        }

        public void SetCamera(Vector3 target, float distance, Vector3 nodeUp)
        {
            string axis = this.FindAxis(nodeUp);
            position = target;

            float distancefix = 1.2f;

            // Example: distance 10 gives dist 12, so for axis "X" and target (0,0,0) the goal is
            // (-12,-12,-12), looking along (1,1,1) normalised.
            float dist = distance * distancefix;

            // If FindAxis returns null, no case matches: position stays on the target and up keeps
            // its previous value.
            switch (axis)
            {
                case "X":
                    position = new Vector3(position.X - dist, position.Y - dist, position.Z - dist);
                    up = new Vector3(0, 0, -1);
                    break;
                case "-X":
                    position = new Vector3(position.X + dist, position.Y + dist, position.Z + dist);
                    up = new Vector3(0, 1, 0);
                    break;
                case "Y":
                    position = new Vector3(position.X + dist, position.Y - dist, position.Z - dist);
                    up = new Vector3(0, 0, -1);
                    break;
                case "-Y":
                    position = new Vector3(position.X - dist, position.Y + dist, position.Z + dist);
                    up = new Vector3(-1, 0, 0);
                    break;
                case "-Z":
                    position = new Vector3(position.X - dist, position.Y + dist, position.Z + dist);
                    up = new Vector3(0, 1, 0);
                    break;
                case "Z":
                    position = new Vector3(position.X + dist, position.Y - dist, position.Z - dist);
                    up = new Vector3(1, 0, 0);
                    break;
            }

            direction = target - position;
            direction.Normalize();
        }

        /// <summary>
        /// Each call blends once and then advances progress; the bound of 1 plus one step lets a
        /// last blend run with progress at or near 1, so with DollyInSpeed 0.01 the dolly takes
        /// about 101 updates.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // smoothly update camera position.
            if (animationProgress < 1 + Fe.par.DollyInSpeed)
            {
                Fe.camera.cameraPosition = Vector3.SmoothStep(oldCameraPosition, this.position, animationProgress);
                Fe.camera.cameraDirection = Vector3.SmoothStep(oldCameraDirection, this.direction, animationProgress);
                Fe.camera.cameraUp = Vector3.SmoothStep(oldCameraUp, this.up, animationProgress);
                Fe.camera.view = Matrix.CreateLookAt(Fe.camera.cameraPosition,
                            Fe.camera.cameraPosition + Fe.camera.cameraDirection,
                            Fe.camera.cameraUp);

                animationProgress += Fe.par.DollyInSpeed;
            }
            else base.Dispose();

            base.Update(gameTime);
        }

        // Find opposite axis for dollying in.
        public string FindAxis(Vector3 Up)
        {
            // Components are tested X, then Y, then Z against exact ±1, so only a vector with an
            // exact unit component gets a label; any other vector returns null.
            if (Up.X == 1)
            {
                return ("X");
            }
            else if (Up.X == -1)
            {
                return "-X";
            }
            else if (Up.Y == 1)
            {
                return "Y";
            }
            else if (Up.Y == -1)
            {
                return "-Y";
            }
            else if (Up.Z == 1)
            {
                return "Z";
            }
            else if (Up.Z == -1)
            {
                return "-Z";
            }
            else return null;
        }
    }
}
