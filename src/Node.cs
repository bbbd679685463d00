/*
 * Abstract base that stores the name, weight, type, short name and description of a tree node;
 * subclasses print the tree through PrintRoot and PrintIndent.
 */
namespace _3D_FileExplorer
{
    // Base of the tree built by TreeCreator: a directory (InnerNode) or a file (LeafNode).
    public abstract class Node
    {
        public Node(string name, float weight, string type, string shortname, string description)
        {
            Name = name;
            Weight = weight;
            Type = type;
            ShortName = shortname;
            Description = description;
        }
        /// <summary>
        /// The private setters keep every value as the constructor set it.
        /// </summary>
        public string Name { get; private set; }
        public float Weight { get; private set; }
        public string Type { get; private set; }
        public string ShortName { get; private set; }
        public string Description { get; private set; }

        public abstract string PrintRoot();
        public abstract string PrintIndent(string indent);
    }
}
