/*
 * Represents a tree node that holds child nodes in Branch and can print itself and its subtree as
 * indented text.
 */
using System.Collections.Generic;
using System.Text;

namespace _3D_FileExplorer
{
    public class InnerNode : Node
    {
        private List<Node> branch = new List<Node>();

        public InnerNode(string name, float weight, string type, string shortname, string description)
            : base(name, weight, type, shortname, description)
        {
        }
        public List<Node> Branch
        {
            get { return branch; }
            set { branch = value; }
        }
        public override string PrintRoot()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<").Append(this.ShortName).Append(">");
            return builder.ToString();
        }
        /// <summary>
        /// Recurses through the subtree: each child is printed with the indent plus two spaces, so
        /// with an empty indent a root named a prints "&lt;a&gt;" and its children start two spaces
        /// in.
        /// </summary>
        public override string PrintIndent(string indent)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(indent).AppendLine(this.PrintRoot());
            string branchIndent = indent + "  ";
            
            foreach (Node node in Branch)
                builder.Append(node.PrintIndent(branchIndent));

            return builder.ToString();
        }
    }
}
