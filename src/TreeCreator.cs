/*
 * Loads a tree of nodes from a TreeDataProvider, starting at one named root and descending a
 * limited number of levels.
 */
using System.Collections.Generic;

namespace _3D_FileExplorer
{
    class TreeCreator
    {
        private TreeDataProvider tdp;
        public TreeCreator(TreeDataProvider tdp)
        {
            this.tdp = tdp;
        }

        /// <summary>
        /// Returns a list holding only the root node; its descendants hang off each InnerNode's
        /// Branch.
        /// </summary>
        public List<Node> Build(string root, int branchLevel) {
            List<Node> nodes = new List<Node>();
            nodes.Add(tdp.getNode(root));
            if (nodes[0] is InnerNode) {
                BuildTree((InnerNode)nodes[0], branchLevel-1);
            }
            return nodes;
        }
        
        /// <summary>
        /// Children of the given node are always loaded, and recursion continues only while
        /// branchLevel is positive. With Build(root, 2), this runs with 1 for the root, then with 0
        /// for each inner child, giving two levels; Build with 0 or 1 still loads one level.
        /// </summary>
        private void BuildTree(InnerNode root, int branchLevel){
            root.Branch = tdp.getChildrenOfNode(root.Name);
            if (branchLevel > 0) {
                foreach (var node in root.Branch) {
                    if (node is InnerNode) {
                        BuildTree((InnerNode)node, branchLevel - 1);
                    }
                }
            }
        }
    }
}
