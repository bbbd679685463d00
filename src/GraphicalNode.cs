/*
 * Holds one node of the drawn tree: its file-system data (name, weight, type, names, id), its
 * place in the tree (Branch, level, counts) and the sizes and matrices used to draw its shape.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace _3D_FileExplorer
{
    // Node of the drawn tree: a directory (cylinder) or a group of files of one type (cube).
    public class GraphicalNode
    {
        public string Name { get; set; }
        public float Weight { get; set; }
        public string Type { get; set; }
        public string ShortName { get; set; }
        public string Description { get; set; }
        public long id;
        public bool Dir { get; set; }
        /// <summary>
        /// Only the directory constructor creates this list, so a file-group node keeps null here.
        /// </summary>
        public List<GraphicalNode> Branch { get; set; }
        public int Branchlevel { get; set; }
        public int FilesCount { get; set; }
        public int DirCount { get; set; }
        public float Radius { get; set; }
        public float Height { get; set; }
        public float cubeSide;
        public Vector3 BbParametersMinus { get; set; }
        public Vector3 BbParametersPlus { get; set; }
        /// <summary>
        /// Both matrices start as identity, so a node nobody has placed has no rotation and no
        /// offset.
        /// </summary>
        public Matrix rotation = Matrix.Identity;
        public Matrix translation = Matrix.Identity;

        // group of files of one type
        public GraphicalNode(string name, float weight, string type, string shortName, string description, long id)
        {
            Name = name;
            Weight = weight;
            Type = type;
            ShortName = shortName;
            Description = description;
            this.id = id;
        }
        // directory
        public GraphicalNode(string name, bool dir, float weight, string shortName, string description, long id)
            : this(name, weight, "", shortName, description, id)
        {
            Dir = dir;
            Branch = new List<GraphicalNode>();
        }
    }
}
