/*
 * Steers the explorer with keys raised on the canvas: arrows move the picked node, Return opens it
 * and Back leaves it. On a cube of files, Return shows the files and opens one through the
 * xdg-open script that Opener puts on PATH.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace _3D_FileExplorer.Tests
{
    [Collection("game")]
    public class KeyboardTests
    {
        readonly GameFixture game;

        public KeyboardTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void KeysSelectOpenAndLeaveADirectory()
        {
            game.Load(game.Root);
            // After a load the first folder, docs, starts picked; Up moves to many and names it on
            // the message board, and Down goes back.
            Assert.Equal("docs", DrawGraphicsTree.pickedPrimitive.shortName);

            game.Key(Keys.Up);
            Assert.Equal("many", DrawGraphicsTree.pickedPrimitive.shortName);
            Assert.Equal("many", Interface.messageBoard);
            game.Key(Keys.Down);
            Assert.Equal("docs", DrawGraphicsTree.pickedPrimitive.shortName);

            game.Key(Keys.Return);
            game.Shown(Path.Combine(game.Root, "docs"));
            game.Key(Keys.Back);
            game.Shown(game.Root);
        }

        [Fact]
        public void AnEmptyFolderIsPickedAndNamed()
        {
            game.Load(game.Root);
            // The empty folder is made beside the test root, not inside it, so the root's tree
            // keeps its contents for the other tests.
            string empty = Directory.CreateDirectory(game.Root + "-empty").FullName;
            try
            {
                game.Load(empty);
                Assert.Equal(empty, DrawGraphicsTree.pickedPrimitive.name);
                Assert.Equal(Path.GetFileName(empty), Interface.messageBoard);
            }
            finally
            {
                Directory.Delete(empty);
            }
        }

        [Fact]
        public void EnterOnACubeShowsItsFilesAndOpensOne()
        {
            string many = Path.Combine(game.Root, "many");
            game.Load(many);
            Assert.IsType<Cube>(DrawGraphicsTree.pickedPrimitive);

            game.Key(Keys.Return);
            DrawLeafs leafs = game.Game.Components.OfType<DrawLeafs>().Single();
            // many holds 100 files, and the first page shows 96 of them.
            game.WaitFor(() => leafs.gLeafs.Count == 96);
            game.Key(Keys.Up);
            Assert.Equal("001.dat", leafs.pickedLeaf.shortName);
            using (Opener opener = new Opener())
            {
                // Return opens the picked file through xdg-open, and Opened polls for the path the
                // script records.
                game.Key(Keys.Return);
                game.Key(Keys.Down);
                Assert.Equal(Path.Combine(many, "001.dat"), opener.Opened());
            }

            game.Key(Keys.Back);
            game.Shown(many);
            Assert.Empty(game.Game.Components.OfType<DrawLeafs>());
        }
    }
}
