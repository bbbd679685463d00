using System;
using System.Windows.Forms;

namespace _3D_FileExplorer
{
    // Status label that the loading threads of DrawGraphicsTree and DrawLeafs write: the text is set on the window's thread.
    public class ThreadSafeStatusLabel : ToolStripStatusLabel
    {
        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (Owner != null && Owner.InvokeRequired)
                    Owner.BeginInvoke((Action)(() => base.Text = value));
                else
                    base.Text = value;
            }
        }
    }
}
