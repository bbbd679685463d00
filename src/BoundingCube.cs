/*
 * Draws a colored wireframe box in 3D from six axis bounds. The constructor stores the bounds and
 * immediately builds two eight-vertex line strips, one per x side of the box, that between them
 * trace every edge. Draw then renders both strips each frame, using the public rotation and
 * translation matrices as the world transform and the camera's view and projection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _3D_FileExplorer
{
    class BoundingCube
    {
        /// <summary>
        /// Bounds are read only by CreateBox during construction, so the vertex arrays keep the
        /// values the box was created with.
        /// </summary>
        float xMin;
        float xMax;
        float yMin;
        float yMax;
        float zMin;
        float zMax;

        public VertexPositionColorTexture[] boxa = new VertexPositionColorTexture[8];
        public VertexPositionColorTexture[] boxb = new VertexPositionColorTexture[8];

        /// <summary>
        /// Public and read on every Draw, so callers can move or spin the box without rebuilding
        /// vertices.
        /// </summary>
        public Matrix rotation = Matrix.Identity;
        public Matrix translation = Matrix.Identity;

        Color color;
       

        public BoundingCube(float xMin, float xMax, float yMin, float yMax,
            float zMin, float zMax, Matrix translation, Color color)
        {
            this.xMin = xMin;
            this.xMax = xMax;
            this.yMin = yMin;
            this.yMax = yMax;
            this.zMin = zMin;
            this.zMax = zMax;

            this.translation = translation;

            this.color = color;

            CreateBox();

        }

        /// <summary>
        /// Each strip walks the four corners of one x face, closes it back to its start, then
        /// crosses to the other x side. For example, boxa traces the xMax face and then runs
        /// through (xMin,yMin,zMax) and (xMin,yMax,zMax) back to (xMax,yMax,zMax).
        /// </summary>
        private void CreateBox()
        {
            // create BoundingCube model

            boxa[0].Position = new Vector3(xMax, yMin, zMax);
            boxa[1].Position = new Vector3(xMax, yMax, zMax);
            boxa[2].Position = new Vector3(xMax, yMax, zMin);
            boxa[3].Position = new Vector3(xMax, yMin, zMin);
            boxa[4].Position = new Vector3(xMax, yMin, zMax);
            boxa[5].Position = new Vector3(xMin, yMin, zMax);
            boxa[6].Position = new Vector3(xMin, yMax, zMax);
            boxa[7].Position = new Vector3(xMax, yMax, zMax);

            boxb[0].Position = new Vector3(xMin, yMin, zMin);
            boxb[1].Position = new Vector3(xMin, yMax, zMin);
            boxb[2].Position = new Vector3(xMin, yMax, zMax);
            boxb[3].Position = new Vector3(xMin, yMin, zMax);
            boxb[4].Position = new Vector3(xMin, yMin, zMin);
            boxb[5].Position = new Vector3(xMax, yMin, zMin);
            boxb[6].Position = new Vector3(xMax, yMax, zMin);
            boxb[7].Position = new Vector3(xMin, yMax, zMin);

            for (int i = 0; i < boxa.Length; i++)
            {
                boxa[i].Color = color;
                boxb[i].Color = color;
            }
        }

        public virtual void Draw(BasicEffect effect, Camera camera, GraphicsDevice Device)
        {
            //Set the world of basic effect
            effect.World =  rotation *  translation;
            //Set the view and projection values
            effect.View = camera.view;
            effect.Projection = camera.projection;
            effect.VertexColorEnabled = true;
            //Loop through the passes in the effect and use them
            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                // A line strip of 8 vertices holds 7 segments, hence Length - 1.
                Device.DrawUserPrimitives(PrimitiveType.LineStrip, boxa, 0, boxa.Length - 1);
                Device.DrawUserPrimitives(PrimitiveType.LineStrip, boxb, 0, boxb.Length - 1);
                pass.End();
            }
            effect.End();

        }
    }
}
