/*
 * Checks the state the fixture recorded when the game first settled: a visible form, the tree of
 * the test root with its three folders in name order, and a camera moved from where it started.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace _3D_FileExplorer.Tests
{
    [Collection("game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StartShowsTheTreeOfTheDefaultPathAndMovesTheCameraToIt()
        {
            Assert.True(game.Form.Visible);
            Assert.Equal(game.Root, game.Started.gTree[0].Name);
            Assert.Equal(new[] { "docs", "many", "music" }, game.Started.gTree[0].Branch.Where(n => n.Dir).Select(n => n.ShortName));
            // Fe places the camera at (0, 0, 50); CameraAnimation flies it to the tree
            Assert.NotEqual(new Vector3(0, 0, 50), game.StartCamera);
        }
    }
}
