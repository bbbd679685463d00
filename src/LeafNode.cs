/*
 * Represents a tree node with no children, which prints as its short name alone; the indented form
 * puts the given indent in front and ends with a line break.
 */
using System.Text;

namespace _3D_FileExplorer
{
    public class LeafNode : Node
    {
        public LeafNode(string name, float weight, string type, string shortname, string description)
            : base(name, weight, type, shortname, description)
        {
        }
        public override string PrintRoot()
        {
            return this.ShortName;
        }
        public override string PrintIndent(string indent)
        {
            StringBuilder builder = new StringBuilder();
            // The result ends in a newline, so outputs for several nodes can be joined one line
            // after another.
            builder.Append(indent).AppendLine(this.PrintRoot());

            return builder.ToString();
        }
    }
}
