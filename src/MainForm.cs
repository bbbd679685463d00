using System;
using System.Windows.Forms;

namespace _3D_FileExplorer
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        // the control that the 3D view is drawn on
        public Control GetCanvas()
        {
            return canvas;
        }
        public MenuStrip MenuStrip
        {
            get { return menuStrip; }
        }
        public ToolStripStatusLabel StatusLabel
        {
            get { return statusLabel; }
        }
        public ToolStripProgressBar ProgressBar
        {
            get { return progressBar; }
        }
        public TextBox PathTextBox
        {
            get { return pathTextBox; }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        // KeyboardControl listens to the canvas, so it takes the focus when clicked
        private void canvas_MouseDown(object sender, MouseEventArgs e)
        {
            canvas.Focus();
        }

        // arrow keys go to KeyDown instead of moving the focus
        private void canvas_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            e.IsInputKey = true;
        }

        // Enter loads the typed directory
        private void pathTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            e.SuppressKeyPress = true;
            if (DrawGraphicsTree.dp.VerifyPath(pathTextBox.Text))
                DrawGraphicsTree.CreateNewThread(Fe.graphics.GraphicsDevice, pathTextBox.Text, Fe.par.defaultBranchLevel, true);
            else
                statusLabel.Text = "Path not found: " + pathTextBox.Text;
        }
    }
}
