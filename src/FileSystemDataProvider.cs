/*
 * Resolves paths and builds the explorer's tree nodes from them. getNode, getChildrenOfNode,
 * VerifyPath and GetAncestorsPath first pass the path through GetName. getNode fills a node from
 * the short name, type and description helpers. getChildrenOfNode adds subdirectories before
 * files, with each group sorted ordinally and cut to the Fe.par limits. A directory that cannot be
 * read yields an empty list, or only the entries gathered before the failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace _3D_FileExplorer
{
    // TreeDataProvider over the file system: directories become InnerNodes, files LeafNodes.
    public class FileSystemDataProvider : TreeDataProvider
    {
        static ContentRating rating;

        public Node getNode(string path)
        {
            string name = GetName(path);
            // Anything but an existing directory becomes a leaf, and GetDescription then needs the
            // file to exist.
            if (Directory.Exists(name))
                return new InnerNode(name, 1.0f, GetType(name), GetShortName(name), GetDescription(name));

            string type = GetType(name);
            return new LeafNode(name, Rating(type), type, GetShortName(name), GetDescription(name));
        }

        // weight of a file type from XMLfiles/contentRating.xml, read once
        float Rating(string type)
        {
            if (!Fe.par.ContentRating)
                return 1.0f;
            // The field is static and loaded on first use, so every instance shares one rating.
            if (rating == null)
                rating = ContentRating.DeserializeFromXML();
            return rating.GetRating(type);
        }

        public List<Node> getChildrenOfNode(string path)
        {
            List<Node> children = new List<Node>();
            string name = GetName(path);
            try
            {
                // Ordinal order puts "Zeta" before "alpha". Take runs after the sort, so only the
                // first maxDirs names in that order are kept.
                foreach (string dir in Directory.GetDirectories(name).OrderBy(d => d, StringComparer.Ordinal).Take(Fe.par.maxDirs))
                    children.Add(getNode(dir));
                foreach (string file in Directory.GetFiles(name).OrderBy(f => f, StringComparer.Ordinal).Take(Fe.par.maxFiles))
                    children.Add(getNode(file));
            }
            catch (UnauthorizedAccessException) { }
            catch (IOException) { }
            return children;
        }

        // file extension without the dot, in lower case
        public string GetType(string name)
        {
            // "Photo.JPG" gives "jpg", "a.tar.gz" gives "gz", and a name without an extension
            // gives an empty type.
            return Path.GetExtension(name).TrimStart('.').ToLowerInvariant();
        }

        public string GetShortName(string name)
        {
            // Trimming makes "C:\Docs\" give "Docs". A root such as "/" trims to nothing, so the
            // whole name is returned instead.
            string shortName = Path.GetFileName(name.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            return shortName.Length > 0 ? shortName : name;
        }

        public bool VerifyPath(string path)
        {
            return !string.IsNullOrWhiteSpace(path) && Directory.Exists(GetName(path));
        }

        public string GetNoDotsShortName(string name)
        {
            return Path.GetFileNameWithoutExtension(GetShortName(name));
        }

        // full path; one that is not there as written has its environment variables expanded (their names in any case, as on Windows)
        public string GetName(string id)
        {
            if (File.Exists(id) || Directory.Exists(id))
                return Path.GetFullPath(id);
            // An unknown name such as %NOPE% stays as written. Where variables differ only in
            // case, the first one enumerated wins.
            string expanded = Regex.Replace(id, "%([^%]+)%", m =>
                Environment.GetEnvironmentVariables().Keys.Cast<string>()
                    .Where(k => string.Equals(k, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
                    .Select(k => Environment.GetEnvironmentVariable(k)).FirstOrDefault() ?? m.Value);
            return Path.GetFullPath(expanded);
        }

        public string GetDescription(string id)
        {
            if (Directory.Exists(id))
                return "Directory, modified " + Directory.GetLastWriteTime(id);
            return "File, " + new FileInfo(id).Length + " bytes, modified " + File.GetLastWriteTime(id);
        }

        public string GetAncestorsPath(string path)
        {
            // A root has no parent, so GetParent gives null there.
            return Directory.GetParent(GetName(path)).FullName;
        }
    }
}
