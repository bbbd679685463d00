/*
 * Builds trees straight from the test folder and checks three things: the grouping of a
 * directory's files into one node per type with rated weights, the maxDirs and maxFiles limits,
 * and a text outline of a small tree.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace _3D_FileExplorer.Tests
{
    [Collection("game")]
    public class TreeTests
    {
        readonly GameFixture game;

        public TreeTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void FilesOfADirectoryAreGroupedByTypeWithTheirRating()
        {
            string docs = Path.Combine(game.Root, "docs");
            CreateGraphicsTree cgt = new CreateGraphicsTree(docs, Matrix.Identity, Matrix.Identity, 3);

            GraphicalNode root = cgt.gTree[0];
            Assert.Equal(new[] { "txt", "jpg" }, root.Branch.Select(n => n.Type));
            GraphicalNode txt = root.Branch[0];
            // A type node's Name is an index into CreateGraphicsTree.nodeTypes, whose entry maps
            // the type to the files of that group.
            Assert.Equal(new[] { "a.txt", "b.txt" }, CreateGraphicsTree.nodeTypes[int.Parse(txt.Name)]["txt"].Select(n => n.ShortName));
            // contentRating.xml: txt 1.2, jpg 1.4; the directory weighs the mean of its files
            Assert.Equal(1.2f, txt.Weight);
            // (1.2 × 2 + 1.4) / 3 = 3.8 / 3 ≈ 1.2667, compared to four places.
            Assert.Equal((1.2f * 2 + 1.4f) / 3, root.Weight, 4);
            Assert.Equal(2, root.FilesCount);
        }

        [Fact]
        public void MaxDirsAndMaxFilesBoundADirectory()
        {
            // The limits live in the shared Fe.par, so they are put back in finally for the other
            // tests.
            int dirs = Fe.par.maxDirs, files = Fe.par.maxFiles;
            try
            {
                Fe.par.maxDirs = 2;
                Fe.par.maxFiles = 1;
                var children = new FileSystemDataProvider().getChildrenOfNode(game.Root);
                // Of the three folders only docs and many are kept and music is cut; the root's
                // one file, z.txt, follows them.
                Assert.Equal(new[] { "docs", "many", "z.txt" }, children.Select(n => n.ShortName));
            }
            finally
            {
                Fe.par.maxDirs = dirs;
                Fe.par.maxFiles = files;
            }
        }

        [Fact]
        public void OutlineOfATreeListsTheFolder()
        {
            string music = Path.Combine(game.Root, "music");
            string outline = new TreeCreator(new FileSystemDataProvider()).Build(music, 2)[0].PrintIndent("");
            Assert.Equal("<music>\n  <rock>\n    y.mp3\n  x.mp3\n", outline.Replace("\r", ""));
        }
    }
}
