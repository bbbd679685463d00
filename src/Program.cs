/*
 * Builds the main form and passes it, its canvas and its menu strip to a new Fe, shows the form on
 * top, then runs Fe inside a using block.
 */
using System;
using System.Windows.Forms;

namespace _3D_FileExplorer
{
    static class Program
    {
        public static Fe game;
        [STAThread]
        static void Main(string[] args)
        {
            MainForm form = new MainForm();
            form.Disposed += new EventHandler(form_Disposed);
            using (game = new Fe(form, form.GetCanvas(), form.MenuStrip))
            {
                form.Show();
                form.TopMost = true;
                game.Run();
            }
        }
        /// <summary>
        /// Registered before game is assigned, so it relies on the form being disposed only after
        /// the using block has set game.
        /// </summary>
        static void form_Disposed(object sender, EventArgs e)
        {
            game.Exit();
        }
    }
}
