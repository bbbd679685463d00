/*
 * Builds a file-system graphics tree for the default path and draws a colored box around every
 * node: red for directory nodes and blue for the rest. The boxes are created once in LoadContent
 * by a depth-first walk of the tree. Each Draw renders all of them with one shared BasicEffect and
 * the global camera.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace _3D_FileExplorer
{
    public class DrawBoundingCubes : DrawableGameComponent
    {
        CreateGraphicsTree cgt;
        
        BasicEffect effect;

        //przechowuje informacje o wszystkich wierzcholkach, ktore sa nam potrzebne w dalszych pracach
        List<BoundingCube> cubeList = new List<BoundingCube>();


        public DrawBoundingCubes(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            // The effect is created with no effect pool, and the vertex declaration is set for the
            // VertexPositionColorTexture format.
            effect = new BasicEffect(GraphicsDevice, null);
            GraphicsDevice.VertexDeclaration = new VertexDeclaration(GraphicsDevice, VertexPositionColorTexture.VertexElements);

        }
        protected override void LoadContent()
        {
            // Identity rotation and translation with a depth argument of 3, so each box sits at
            // its node's own translation.
            cgt = new CreateGraphicsTree(Fe.par.defaultPath, Matrix.Identity, Matrix.Identity, 3);
            goTree(cgt.gTree);

            base.LoadContent();
        }

        /// <summary>
        /// Depth-first walk: each node's box is added before its children's, so cubeList holds a
        /// parent, then its whole subtree, then the next sibling. The extents on each axis come
        /// from BbParametersMinus and BbParametersPlus, offset by node.translation.
        /// </summary>
        private void goTree(List<GraphicalNode> tree)
        {
            foreach (GraphicalNode node in tree)
            {
                if (node.Dir == true)
                {    //cylinder
                    cubeList.Add(new BoundingCube(node.BbParametersMinus.X, node.BbParametersPlus.X, node.BbParametersMinus.Y,
                        node.BbParametersPlus.Y, node.BbParametersMinus.Z, node.BbParametersPlus.Z, node.translation,Color.Red)); 
                }
                else
                {   //cube
                    cubeList.Add(new BoundingCube(node.BbParametersMinus.X, node.BbParametersPlus.X, node.BbParametersMinus.Y,
                        node.BbParametersPlus.Y, node.BbParametersMinus.Z, node.BbParametersPlus.Z,node.translation, Color.Blue));
                }
                // A null Branch marks a node with no children, and the recursion stops there.
                if (node.Branch != null)
                    goTree(node.Branch);
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (BoundingCube cube in cubeList)
              cube.Draw(effect, Fe.camera, GraphicsDevice);

            
            base.Draw(gameTime);
        }
    }
}
