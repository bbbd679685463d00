using System.Linq;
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
        public void StartShowsTheTreeOfTheDefaultPath()
        {
            game.Load(game.Root);
            Assert.True(game.Form.Visible);
            Assert.Equal(new[] { "docs", "many", "music" },
                DrawGraphicsTree.cgt.gTree[0].Branch.Where(n => n.Dir).Select(n => n.ShortName));
        }
    }
}
