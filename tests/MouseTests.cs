/*
 * Drives the explorer with the mouse while Fe.par.keyBoardControl is off, and turns it back on in
 * finally because the game is shared by all tests of the collection. Pointing picks a node and a
 * click opens a folder. A pointer at the top edge turns the camera. On a cube, holding the right
 * button pages through its files and a double click opens one.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Xunit;

namespace _3D_FileExplorer.Tests
{
    [Collection("game")]
    public class MouseTests
    {
        readonly GameFixture game;

        public MouseTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void NodeUnderThePointerIsPickedAndAClickOpensIt()
        {
            game.Load(game.Root);
            Fe.par.keyBoardControl = false;
            try
            {
                Primitives music = game.Tree.Single(p => p.shortName == "music");
                game.Point(music.center);
                Assert.Same(music, DrawGraphicsTree.pickedPrimitive);
                Assert.Equal("music", Interface.messageBoard);

                // The click's coordinates are zero because the pick made by the earlier pointer
                // move decides what opens.
                game.Mouse("OnMouseClick", MouseButtons.Left, 0, 0);
                game.Shown(music.name);
            }
            finally
            {
                Fe.par.keyBoardControl = true;
            }
        }

        [Fact]
        public void ThePointerAtTheTopEdgeTurnsTheCameraWithoutStretchingIt()
        {
            game.Load(game.Root);
            Fe.par.keyBoardControl = false;
            try
            {
                Vector3 direction = Fe.camera.cameraDirection;
                int x = Fe.canvas.Width / 2;
                game.Mouse("OnMouseDown", MouseButtons.Right, x, 5);   // the canvas takes the focus
                game.Mouse("OnMouseUp", MouseButtons.Right, x, 5);
                game.Mouse("OnMouseMove", MouseButtons.None, x, 5);
                // A hundred frames run with the pointer 5 pixels below the top; the direction must
                // change while both it and the up vector stay unit length to three decimals.
                game.Frames(100);
                Assert.NotEqual(direction, Fe.camera.cameraDirection);
                Assert.Equal(1f, Fe.camera.cameraDirection.Length(), 3);
                Assert.Equal(1f, Fe.camera.cameraUp.Length(), 3);
            }
            finally
            {
                Fe.par.keyBoardControl = true;
            }
        }

        [Fact]
        public void ClickedCubeShowsItsFilesInPagesOf96AndADoubleClickOpensOne()
        {
            string many = Path.Combine(game.Root, "many");
            game.Load(many);
            Fe.par.keyBoardControl = false;
            try
            {
                Primitives cube = game.Tree.OfType<Cube>().Single();
                game.Point(cube.center);
                Assert.Same(cube, DrawGraphicsTree.pickedPrimitive);
                game.Mouse("OnMouseClick", MouseButtons.Left, 0, 0);
                // The cube's files are then shown by a DrawLeafs component, whose first page
                // should hold 96 leaves.
                game.Build();
                DrawLeafs leafs = game.Game.Components.OfType<DrawLeafs>().Single();
                game.WaitFor(() => leafs.gLeafs.Count == 96);

                // Holding the right button turns the page: 100 files minus the 96 shown leaves 4,
                // starting at 096.dat.
                game.Mouse("OnMouseDown", MouseButtons.Right, 0, 0);
                game.WaitFor(() => leafs.gLeafs.Count == 4);
                game.Mouse("OnMouseUp", MouseButtons.Right, 0, 0);
                Assert.Equal("096.dat", leafs.gLeafs[0].shortName);

                Primitives file = leafs.gLeafs[1];
                // A leaf's position is its full transform applied to the origin; gLeafs[1] on the
                // second page is 097.dat.
                game.Point(Vector3.Transform(Vector3.Zero, file.fulltransform));
                Assert.Same(file, leafs.pickedLeaf);
                using (Opener opener = new Opener())
                {
                    game.Mouse("OnMouseDoubleClick", MouseButtons.Left, 0, 0);
                    game.Frames(2);
                    Assert.Equal(Path.Combine(many, "097.dat"), opener.Opened());
                }
            }
            finally
            {
                Fe.par.keyBoardControl = true;
            }
        }
    }
}
