/*
 * Checks that a DrawBoundingCubes component added to the running game builds one bounding box per
 * node of the tree it makes for the test folder. It reads the component's private cgt and cubeList
 * fields through reflection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace _3D_FileExplorer.Tests
{
    [Collection("game")]
    public class DrawBoundingCubesTests
    {
        readonly GameFixture game;

        public DrawBoundingCubesTests(GameFixture game)
        {
            this.game = game;
        }

        static object Field(DrawBoundingCubes cubes, string name)
        {
            return typeof(DrawBoundingCubes).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cubes);
        }

        static int Count(List<GraphicalNode> tree)
        {
            return tree.Sum(n => 1 + (n.Branch == null ? 0 : Count(n.Branch)));
        }

        [Fact]
        public void BuildsABoxForEachNodeOfTheDefaultTree()
        {
            DrawBoundingCubes cubes = null;
            try
            {
                game.Ui(() => game.Game.Components.Add(cubes = new DrawBoundingCubes(game.Game)));
                game.Frames(2);
                List<GraphicalNode> tree = ((CreateGraphicsTree)Field(cubes, "cgt")).gTree;
                Assert.Equal(game.Root, tree[0].Name);
                // The expected 11 is one node per folder (root, docs, many, music, rock) plus one
                // per file type in each folder: txt and jpg in docs, dat in many, mp3 in music and
                // in rock, and txt for z.txt at the root.
                Assert.Equal(11, Count(tree));
                Assert.Equal(11, ((ICollection)Field(cubes, "cubeList")).Count);
            }
            finally
            {
                // The component is disposed on the game's thread even when an assertion fails, so
                // later tests of the shared game do not see it.
                game.Ui(() => cubes?.Dispose());
            }
        }
    }
}
