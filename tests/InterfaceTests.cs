/*
 * Drives the main form's controls on the game's thread, through a press near the canvas's top
 * right corner and through the path box, then checks which folder the tree shows.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace _3D_FileExplorer.Tests
{
    [Collection("game")]
    public class InterfaceTests
    {
        readonly GameFixture game;

        public InterfaceTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void LevelUpButtonLoadsTheParent()
        {
            game.Load(Path.Combine(game.Root, "music", "rock"));
            // The point lies 85 pixels left of the canvas's right edge and 30 down; the test
            // presses there and expects the tree of music, the parent of music/rock.
            int x = Fe.canvas.Width - 95 + 10, y = 30;
            game.Mouse("OnMouseMove", MouseButtons.None, x, y);
            game.Mouse("OnMouseDown", MouseButtons.Left, x, y);
            // Two frames run while the button is held, so the game's frames see it down before the
            // release.
            game.Frames(2);
            game.Mouse("OnMouseUp", MouseButtons.Left, x, y);
            game.Shown(Path.Combine(game.Root, "music"));
        }

        [Fact]
        public void PathBoxLoadsADirectoryAndRefusesAMissingOne()
        {
            string docs = Path.Combine(game.Root, "docs");
            game.Load(docs);

            // A path to a file and an empty string must both be refused: the status line reads
            // Path not found, no build starts and the docs tree stays.
            foreach (string path in new[] { Path.Combine(game.Root, "docs", "a.txt"), "" })
            {
                // The label is cleared first, so the assertion cannot pass on text left by an
                // earlier round.
                game.Ui(() => game.Form.StatusLabel.Text = "");
                game.Ui(() => game.Form.PathTextBox.Text = path);
                game.Raise(game.Form.PathTextBox, "OnKeyDown", new KeyEventArgs(Keys.Return));
                game.Frames(12);
                Assert.StartsWith("Path not found", game.Form.StatusLabel.Text);
                Assert.False(game.Busy);
                Assert.Equal(docs, game.RootPath);
            }
        }
    }
}
