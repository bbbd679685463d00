/*
 * Puts a shell script named xdg-open in a fresh temp folder at the front of PATH, so a file the
 * program opens is written down and not launched. Dispose restores PATH and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace _3D_FileExplorer.Tests
{
    // A stand-in xdg-open first on PATH, which writes down the file it was asked to open.
    public class Opener : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        readonly string path = Environment.GetEnvironmentVariable("PATH");

        public Opener()
        {
            Directory.CreateDirectory(folder);
            string script = Path.Combine(folder, "xdg-open");
            // The script writes opened.tmp and then renames it, so Opened never reads a
            // half-written file.
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > \"" + folder + "/opened.tmp\" && mv \"" + folder + "/opened.tmp\" \"" + folder + "/opened\"\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
        }

        public string Opened()
        {
            string opened = Path.Combine(folder, "opened");
            // Polls up to 100 times at 100 ms, about ten seconds, and returns null if nothing was
            // opened.
            for (int i = 0; i < 100 && !File.Exists(opened); i++)
                Thread.Sleep(100);
            return File.Exists(opened) ? File.ReadAllText(opened).Trim() : null;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(folder, true);
        }
    }
}
