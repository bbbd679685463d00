/*
 * Checks single rules of the program: ray picking among leaf primitives, the file system
 * provider's path and name helpers, and the icon cells chosen for file types. Leaf builds a leaf
 * on the game's thread and places it by a translation along y.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace _3D_FileExplorer.Tests
{
    [Collection("game")]
    public class RulesTests
    {
        readonly GameFixture game;

        public RulesTests(GameFixture game)
        {
            this.game = game;
        }

        LeafPrimitive Leaf(float height)
        {
            LeafPrimitive leaf = null;
            game.Ui(() => leaf = new LeafPrimitive(Vector3.Zero, "f" + height, "f", "txt", 1, 0f, Matrix.Identity));
            leaf.SetTransform(Matrix.Identity, Matrix.CreateTranslation(new Vector3(0, height, 0)));
            return leaf;
        }

        [Fact]
        public void PickingTakesTheNearestPrimitiveTheRayMeets()
        {
            LeafPrimitive low = Leaf(-5), high = Leaf(-2);
            Ray down = new Ray(new Vector3(0, 10, 0), new Vector3(0, -1, 0));
            Picking picking = new Picking();

            // The ray from y=10 downward meets the leaf at y=-2 first, 12 units away against 15
            // for the one at y=-5, whatever the list order; a ray at x=5 and one pointing up meet
            // nothing.
            Assert.Same(high, picking.UpdatePicking(new List<Primitives> { low, high }, down));
            Assert.Same(high, picking.UpdatePicking(new List<Primitives> { high, low }, down));
            Assert.Null(picking.UpdatePicking(new List<Primitives> { low, high }, new Ray(new Vector3(5, 10, 0), new Vector3(0, -1, 0))));
            Assert.Null(picking.UpdatePicking(new List<Primitives> { low, high }, new Ray(new Vector3(0, 10, 0), new Vector3(0, 1, 0))));
        }

        [Fact]
        public void FileSystemNamesAndPaths()
        {
            FileSystemDataProvider dp = new FileSystemDataProvider();
            string docs = Path.Combine(game.Root, "docs");
            Environment.SetEnvironmentVariable("FE_TEST_ROOT", game.Root);
            // The lower-case variable name in the path still expands to the upper-case variable;
            // GetType lowers the extension, and GetAncestorsPath of the file system root throws.
            Assert.Equal(docs, dp.GetName("%fe_test_root%/docs"));
            Assert.True(dp.VerifyPath(docs));
            Assert.False(dp.VerifyPath(Path.Combine(docs, "a.txt")));
            Assert.Equal("a", dp.GetNoDotsShortName(Path.Combine(docs, "a.txt")));
            Assert.Equal("jpg", dp.GetType(Path.Combine(docs, "c.JPG")));
            Assert.Equal(game.Root, dp.GetAncestorsPath(docs));
            Assert.ThrowsAny<Exception>(() => dp.GetAncestorsPath("/"));

            // a real name that holds a variable's name is not expanded, nor is the rest of the listing lost
            string odd = Directory.CreateDirectory(game.Root + "-odd").FullName;
            File.WriteAllText(Path.Combine(odd, "%fe_test_root%.txt"), "");
            File.WriteAllText(Path.Combine(odd, "b.txt"), "");
            try
            {
                Assert.Equal(new[] { "%fe_test_root%.txt", "b.txt" }, dp.getChildrenOfNode(odd).Select(n => n.ShortName));
            }
            finally
            {
                Directory.Delete(odd, true);
            }
        }

        [Fact]
        public void IconCellsOfFileTypes()
        {
            // GetX and GetY give the column and row of a type's icon; the extension matches
            // regardless of case, and an unknown type falls to cell (2, 4).
            Assert.Equal(new[] { 1, 1 }, new[] { Fe.td.GetX("jpg"), Fe.td.GetY("jpg") });
            Assert.Equal(new[] { 2, 1 }, new[] { Fe.td.GetX("MP3"), Fe.td.GetY("MP3") });
            Assert.Equal(new[] { 2, 4 }, new[] { Fe.td.GetX("xyz"), Fe.td.GetY("xyz") });
        }
    }
}
