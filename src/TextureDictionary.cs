/*
 * Maps a file extension to the column and row of its icon. The constructor files each listed
 * extension under the index of its group, and GetX and GetY split that index into two columns.
 */
using System.Collections.Generic;

namespace _3D_FileExplorer
{
    // Cell of a file type's icon in Content/Textures/textura: column 1-2, row 1-4.
    public class TextureDictionary
    {
        static readonly string[][] kinds =
        {
            new[] { "jpg", "jpeg", "png", "gif", "bmp", "tif", "tiff", "ico", "svg" },
            new[] { "mp3", "wav", "ogg", "flac", "wma", "aac", "mid" },
            new[] { "avi", "mp4", "mkv", "mov", "wmv", "mpg", "mpeg", "flv" },
            new[] { "txt", "log", "ini", "xml", "cfg", "csv", "md", "cs", "c", "h", "cpp", "java", "py", "js", "html", "htm", "css" },
            new[] { "doc", "docx", "pdf", "odt", "rtf", "xls", "xlsx", "ppt", "pptx", "ods", "odp" },
            new[] { "zip", "rar", "7z", "gz", "tar", "bz2", "xz", "cab", "iso" },
            new[] { "exe", "dll", "msi", "bat", "cmd", "sh", "jar", "so", "bin" },
        };
        Dictionary<string, int> cells = new Dictionary<string, int>();

        public TextureDictionary()
        {
            // Each extension maps to its group's index; for example, "mp3" maps to 1.
            for (int cell = 0; cell < kinds.Length; cell++)
                foreach (string type in kinds[cell])
                    cells[type] = cell;
        }
        // any other type takes the last cell
        int Cell(string type)
        {
            int cell;
            // The lookup is case-insensitive, so "JPG" finds 0. A null type throws on
            // ToLowerInvariant.
            return cells.TryGetValue(type.ToLowerInvariant(), out cell) ? cell : 7;
        }
        public int GetX(string type)
        {
            // There are two cells to a row. "zip" is cell 5, so X = 5 % 2 + 1 = 2 and Y = 5 / 2 +
            // 1 = 3. An unknown type, cell 7, lands at X 2, Y 4.
            return Cell(type) % 2 + 1;
        }
        public int GetY(string type)
        {
            return Cell(type) / 2 + 1;
        }
    }
}
