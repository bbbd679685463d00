/*
 * Builds a 3D layout from a tree produced by TreeCreator for the root path. Inner nodes become
 * directory branches, and the leaf files of each directory are merged into one node per file type.
 * The constructor runs a fixed pipeline over gTree, with gTree[0] as the root: convert the tree,
 * assign depth levels, average the weights, count children, size radii from weights, turn child
 * directories onto axes perpendicular to their parent, build bounding boxes, stack children along
 * their parent's axis, and finally fold parent offsets into every node's translation. Each step
 * reads fields written by an earlier one (Weight before Radius, rotation before boxes, boxes
 * before translations), so the order cannot be shuffled. File groups live in the static nodeTypes,
 * which every instance appends to.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3D_FileExplorer
{
    public class CreateGraphicsTree
    {
        /// <summary>
        /// Running totals for a subtree: numFiles counts leaf files and rCount sums their weights,
        /// so rCount / numFiles is their average weight.
        /// </summary>
        public struct Rating
        {
            public float numFiles, rCount;
            public Rating(float numFiles, float rCount)
            {
                this.numFiles = numFiles;
                this.rCount = rCount;
            }
        }

        /// <summary>
        /// Depth value given to the top-level nodes; every directory level below gets one less (see
        /// CalculateBranchLevel).
        /// </summary>
        private int branchLevel;
        /// <summary>
        /// Shared by all instances. Each call of TypeTreeConversion adds one entry keyed by the
        /// count at that moment (0, 1, 2, ...), mapping each file type to every leaf node of that
        /// type in one directory. A type node's Name holds its key as a string, which is how
        /// CalculateNodeTypesRating finds the group again.
        /// </summary>
        public static Dictionary<int, Dictionary<string, List<GraphicalNode>>> nodeTypes = new Dictionary<int,Dictionary<string,List<GraphicalNode>>>();
        /// <summary>
        /// Top-level graphical nodes; the constructor treats gTree[0] as the root and reaches
        /// everything else through Branch lists.
        /// </summary>
        public List<GraphicalNode> gTree = new List<GraphicalNode>();
        private Microsoft.Xna.Framework.Matrix oRotation = Microsoft.Xna.Framework.Matrix.Identity;
        private Microsoft.Xna.Framework.Matrix oTranslation = Microsoft.Xna.Framework.Matrix.Identity; 
        /// <summary>
        /// Counter handed to each new GraphicalNode, so every node this instance creates, whether a
        /// grouped file or a type node, gets a distinct id.
        /// </summary>
        private long idn = 0;

        /// <summary>
        /// Runs the full pipeline; the conversion must yield at least one node, since every later
        /// step starts from gTree[0].
        /// </summary>
        public CreateGraphicsTree(string root, Microsoft.Xna.Framework.Matrix oRotation, Microsoft.Xna.Framework.Matrix oTranslation, int branchLevel)
        {
            this.branchLevel = branchLevel;
            this.oRotation = oRotation;
            this.oTranslation = oTranslation;

            FileSystemDataProvider dataProvider = new FileSystemDataProvider();
            TreeCreator treeCreator = new TreeCreator(dataProvider);
            
            // The top-level list returned here becomes gTree; each InnerNode carries its children
            // in Branch.
            List<Node> tree = treeCreator.Build(root, branchLevel);
            TypeTreeConversion(gTree,tree);

            CalculateBranchLevel(gTree,branchLevel);

            // Weights must be in place before CalculateRadius, which maps them to radii.
            Rating r = CalculateWeight(gTree[0], new Rating(0f, 0f));
            // The root's rotation is post-multiplied by a quarter turn about X and then oRotation;
            // from identity, with oRotation identity, its Up becomes (0, 0, -1), so the root grows
            // along -Z. CalculateRotations derives every child direction from this Up.
            gTree[0].rotation *= Microsoft.Xna.Framework.Matrix.CreateRotationX(-Microsoft.Xna.Framework.MathHelper.PiOver2) * oRotation;

            CalculateDirsFiles(gTree[0]);
            // Root call: with min 0 and max 1 the root's radius works out to minRadius + Weight *
            // (1 - minRadius), capped at 1.
            CalculateRadius(gTree[0], 1f, 0f, 1f);
            // Rotations must be set before CalculateBb, because FindAxis reads each directory's Up
            // vector.
            CalculateRotations(gTree[0]);
            // Boxes must exist before CalculateTranslations, which starts each parent's extent
            // from its box and sizes every child from the child's box.
            CalculateBb(gTree);
            CalculateTranslations(gTree[0]);

            // Offsets computed so far are relative to each parent; MultiTransform accumulates them
            // down the tree and applies oTranslation once at the root level.
            MultiTransform(gTree[0], oTranslation,1);
        }

        /// <summary>
        /// Mirrors one level of the Node tree into gTree. Directories are copied one to one and
        /// recursed into. Leaf files go into a fresh nodeTypes group for this level and are
        /// represented in gTree by a single node per distinct type. Every call, recursive ones
        /// included, opens its own nodeTypes entry, so each directory has its own key even when it
        /// holds no files.
        /// </summary>
        private void TypeTreeConversion(List<GraphicalNode> gTree, List<Node> tree)
        {
            nodeTypes.Add(nodeTypes.Count, new Dictionary<string, List<GraphicalNode>>());
            // Keys come from Count, so they stay consecutive; the key is captured here because the
            // recursion below appends more entries.
            int nodeTypesIndex = nodeTypes.Count - 1;

            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i] is LeafNode)
                {
                    // A later file of an already seen type only joins its group; no new gTree node
                    // is made.
                    if (nodeTypes[nodeTypesIndex].ContainsKey(tree[i].Type))
                    {
                      nodeTypes[nodeTypesIndex][tree[i].Type].Add(new GraphicalNode(tree[i].Name,tree[i].Weight, tree[i].Type, tree[i].ShortName, tree[i].Description, idn));
                      idn++;
                    }
                    else
                    {
                        // First file of a type: start the group and add one type node to gTree
                        // whose Name is the group key, not a file name. Example: leaves of types
                        // A, A, B under key 3 give nodeTypes[3]["A"] with two nodes,
                        // nodeTypes[3]["B"] with one, and two gTree nodes both named "3".
                        nodeTypes[nodeTypesIndex].Add(tree[i].Type,new List<GraphicalNode>());
                        nodeTypes[nodeTypesIndex][tree[i].Type].Add(new GraphicalNode(tree[i].Name, tree[i].Weight, tree[i].Type, tree[i].ShortName, tree[i].Description, idn));
                        idn++;
                        // The type node copies Weight, ShortName and Description from the first
                        // file of its type.
                        gTree.Add(new GraphicalNode(nodeTypesIndex.ToString(), tree[i].Weight, tree[i].Type, tree[i].ShortName, tree[i].Description, idn));
                        idn++;
                    }
                }
                else
                {
                    // The true argument marks the node as a directory; its Branch list is filled
                    // by the recursive call below with the InnerNode's children.
                    gTree.Add(new GraphicalNode(tree[i].Name, true, tree[i].Weight, tree[i].ShortName, tree[i].Description, idn));
                    idn++;
                    // The recursion targets the node just appended, at gTree.Count - 1.
                    TypeTreeConversion(gTree[gTree.Count - 1].Branch, ((InnerNode)tree[i]).Branch);
                }
            }
        }

        /// <summary>
        /// Post-order sum of file counts and weights below a directory. It sets each directory that
        /// has files anywhere below it to the mean file weight of its whole subtree and returns the
        /// totals to the parent. Example: two files of weight 0.5 directly inside plus a
        /// subdirectory with three files of weight 1.0 give rCount 1 + 3 = 4, numFiles 5, Weight
        /// 0.8.
        /// </summary>
        private Rating CalculateWeight(GraphicalNode branch, Rating rt)
        {
            int i = 0;
            Rating br = new Rating(0f, 0f);
            for (i = 0; i < branch.Branch.Count; i++)
            {
                if (branch.Branch[i].Dir)  
                {
                   // Each subdirectory starts from zero, so its own Weight reflects only its
                   // subtree; its totals are then added to this level's.
                   br = CalculateWeight(branch.Branch[i], new Rating(0f,0f));
                   rt.numFiles += br.numFiles;
                   rt.rCount += br.rCount;
                }    
                else
                {
                   // Non-directory children here are type nodes, so one entry stands for the whole
                   // group named by its Name key and Type.
                   rt.rCount += CalculateNodeTypesRating(branch.Branch[i].Name, branch.Branch[i].Type).rCount;
                   rt.numFiles += CalculateNodeTypesRating(branch.Branch[i].Name, branch.Branch[i].Type).numFiles;
                }
            }
            // A directory with no files anywhere below keeps the Weight it already had, which also
            // avoids dividing by zero.
            if (branch.Dir && rt.numFiles!=0) 
            {
                branch.Weight  = rt.rCount / rt.numFiles;
            }
            return rt;
        }

        /// <summary>
        /// Parses the type node's Name back to its nodeTypes key. The group's total weight is its
        /// size times the weight of its first member, so every file of one type in a directory
        /// counts with that first weight. Example: a group of 4 whose first node weighs 0.25 gives
        /// numFiles 4 and rCount 1.
        /// </summary>
        private Rating CalculateNodeTypesRating(string id, string type)
        {
            Rating rt;
            rt.numFiles = nodeTypes[int.Parse(id)][type].Count;
            rt.rCount = nodeTypes[int.Parse(id)][type].Count * nodeTypes[int.Parse(id)][type][0].Weight;
            return rt;
        }

        /// <summary>
        /// Writes a depth value on every node. Nodes in the given list get branchLevel and each
        /// directory's children get one less, so with 3 at the top, the root's children get 2 and
        /// files inside one of its subdirectories get 1.
        /// </summary>
        private void CalculateBranchLevel(List<GraphicalNode> branch, int branchLevel)
        {
            for(int i=0; i < branch.Count; i++)
            {
                if(!branch[i].Dir)
                {
                    branch[i].Branchlevel = branchLevel;
                }
                else
                {
                    branch[i].Branchlevel = branchLevel;
                    CalculateBranchLevel(branch[i].Branch,branchLevel -1);
                }
            }
        }

        /// <summary>
        /// Counts direct children per directory, recursing into subdirectories. FilesCount grows by
        /// one per type node, so it counts distinct file types in a directory, not files. Both
        /// counters are added to, never reset here.
        /// </summary>
        private void CalculateDirsFiles(GraphicalNode branch)
        {
            foreach (GraphicalNode node in branch.Branch)
            {
                if (!node.Dir)
                {
                    branch.FilesCount += 1;
                }
                else
                {
                    branch.DirCount += 1;
                    CalculateDirsFiles(node);
                }   
            }
        }

        /// <summary>
        /// Maps a directory's Weight linearly from [min, max] onto [maxRadius * radiusDifference,
        /// maxRadius] and caps it at 1. It then recurses with the range of the children's weights
        /// and 90% of this radius as their ceiling. Type nodes get a cube whose box spans plus and
        /// minus the parent's radius.
        /// </summary>
        private void CalculateRadius(GraphicalNode branch, float maxRadius, float min, float max)
        {
            float minRadius = maxRadius * Fe.par.radiusDifference;
            // The divisions by 100 cancel: the formula below equals minRadius + (Weight - min) /
            // (max - min) * (maxRadius - minRadius). Example: radiusDifference 0.5, maxRadius 1,
            // min 0.2, max 0.6 and Weight 0.4 give 0.5 + 0.5 * 0.5 = 0.75.
            float step = (max - min)/100;
            float radiusStep = (maxRadius - minRadius) / 100;
            // Equal limits would divide by zero, so the directory then takes the full maxRadius.
            if (max != min)
            {
                branch.Radius = ((branch.Weight - min) / step) * radiusStep + minRadius;
            }
            else
            {
                branch.Radius = maxRadius;
            }
            if (branch.Radius > 1)
            {
                branch.Radius = 1;
            }
            // min and max are reused as the children's range, taken only from this directory's
            // subdirectory weights.
            GetWeightLimits(branch, out min, out max);
            foreach (GraphicalNode node in branch.Branch)
            {
                if (node.Dir)
                {
                    // Each directory level lowers the ceiling by 10%, so depth alone makes
                    // branches thinner.
                    CalculateRadius(node, branch.Radius * 0.9f, min, max);
                }
                else
                {
                    // Type-node boxes are set here because CalculateBb only handles directories.
                    node.cubeSide = branch.Radius;
                    node.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch.Radius, -branch.Radius, -branch.Radius);
                    node.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.Radius, branch.Radius, branch.Radius);
                }
            }
        }

        /// <summary>
        /// The seeds 2 and 1 mean max never drops below 1, and min only drops to the smallest
        /// subdirectory weight under 2. Example: a single subdirectory of weight 0.7 gives min 0.7
        /// and max 1, so it gets the smallest radius; one of weight 1 gives min = max = 1 and the
        /// full radius. With no subdirectories the pair stays (2, 1), and no child reads it.
        /// </summary>
        private void GetWeightLimits(GraphicalNode branch, out float min, out float max)
        {
            min = 2;
            max = 1;
            foreach (GraphicalNode node in branch.Branch)
            {
                if (node.Dir)
                {
                    if (node.Weight < min) min = node.Weight;
                    if (node.Weight > max) max = node.Weight;
                }
            }
        }

        /// <summary>
        /// Points each child directory along one of the four axes perpendicular to its parent's Up
        /// axis, cycling through them in child order, then recurses so grandchildren use the
        /// child's new Up. Files are not rotated. The helpers post-multiply the child's current
        /// rotation, so the directions noted below are those reached from an identity rotation.
        /// </summary>
        private void CalculateRotations(GraphicalNode branch)
        {
            int i;
            // Position in the four-step cycle. It advances only for directories, so files in
            // between do not shift the pattern, and a fifth directory starts over at the first
            // direction.
            int g = 0;
            for (i = 0; i < branch.Branch.Count; i++)
            {
                if (branch.Branch[i].Dir)
                {
                    // Parent along +X: children go +Y, -Z, -Y, +Z, one to each side around X.
                    if (branch.rotation.Up.X == 1)
                    {
                        switch (g)
                        {
                            case 0:
                                branch.Branch[i].rotation = Y_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 1:
                                branch.Branch[i].rotation = Z_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 2:
                                branch.Branch[i].rotation = Y_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 3:
                                branch.Branch[i].rotation = Z_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                        }
                    }
                    // Parent along -X: children go +Y, +Z, -Y, -Z.
                    if (branch.rotation.Up.X == -1)
                    {
                        switch (g)
                        {
                            case 0:
                                branch.Branch[i].rotation = Y_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 1:
                                branch.Branch[i].rotation = Z_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 2:
                                branch.Branch[i].rotation = Y_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 3:
                                branch.Branch[i].rotation = Z_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                        }
                    }
                    // Parent along +Y: children go +X, +Z, -X, -Z.
                    if (branch.rotation.Up.Y == 1)
                    {
                        switch (g)
                        {
                            case 0:
                                branch.Branch[i].rotation = X_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 1:
                                branch.Branch[i].rotation = Z_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 2:
                                branch.Branch[i].rotation = X_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 3:
                                branch.Branch[i].rotation = Z_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                        }
                    }
                    // Parent along -Y: children go +X, -Z, -X, +Z.
                    if (branch.rotation.Up.Y == -1)
                    {
                        switch (g)
                        {
                            case 0:
                                branch.Branch[i].rotation = X_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 1:
                                branch.Branch[i].rotation = Z_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 2:
                                branch.Branch[i].rotation = X_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 3:
                                branch.Branch[i].rotation = Z_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                        }
                    }
                    // Parent along +Z: children go +Y, +X, -Y, -X.
                    if (branch.rotation.Up.Z == 1)
                    {
                        switch (g)
                        {
                            case 0:
                                branch.Branch[i].rotation = Y_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 1:
                                branch.Branch[i].rotation = X_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 2:
                                branch.Branch[i].rotation = Y_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 3:
                                branch.Branch[i].rotation = X_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                        }
                    }
                    // Parent along -Z: children go +Y, -X, -Y, +X.
                    if (branch.rotation.Up.Z == -1)
                    {
                        switch (g)
                        {
                            case 0:
                                branch.Branch[i].rotation = Y_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 1:
                                branch.Branch[i].rotation = X_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 2:
                                branch.Branch[i].rotation = Y_minus(branch.Branch[i].rotation);
                                g++;
                                break;
                            case 3:
                                branch.Branch[i].rotation = X_plus(branch.Branch[i].rotation);
                                g++;
                                break;
                        }
                    }
                    // If no block matched, g is unchanged and the child keeps its rotation.
                    if (g == 4) g = 0;
                    // Recursing only after the child's rotation is set lets its own children read
                    // its new Up.
                    CalculateRotations(branch.Branch[i]);
                }
            }
        }

        /// <summary>
        /// Appends a -90° turn about Z; applied to identity, Up moves from +Y to +X.
        /// </summary>
        private Microsoft.Xna.Framework.Matrix X_plus(Microsoft.Xna.Framework.Matrix rotation)
        {
            return rotation * Microsoft.Xna.Framework.Matrix.CreateRotationZ(-Microsoft.Xna.Framework.MathHelper.PiOver2);
        }

        /// <summary>
        /// Appends a +90° turn about Z; applied to identity, Up becomes -X.
        /// </summary>
        private Microsoft.Xna.Framework.Matrix X_minus(Microsoft.Xna.Framework.Matrix rotation)
        {
            return rotation * Microsoft.Xna.Framework.Matrix.CreateRotationZ(Microsoft.Xna.Framework.MathHelper.PiOver2);
        }

        /// <summary>
        /// Returns the rotation unchanged, so an identity child keeps Up along +Y.
        /// </summary>
        private Microsoft.Xna.Framework.Matrix Y_plus(Microsoft.Xna.Framework.Matrix rotation)
        {
            return rotation;
        }

        /// <summary>
        /// Appends a half turn about Z; applied to identity, Up becomes -Y.
        /// </summary>
        private Microsoft.Xna.Framework.Matrix Y_minus(Microsoft.Xna.Framework.Matrix rotation)
        {
            return rotation * Microsoft.Xna.Framework.Matrix.CreateRotationZ(Microsoft.Xna.Framework.MathHelper.Pi);
        }

        /// <summary>
        /// Appends a -90° turn about X; applied to identity, Up becomes (0, 0, -1), the -Z
        /// direction.
        /// </summary>
        private Microsoft.Xna.Framework.Matrix Z_plus(Microsoft.Xna.Framework.Matrix rotation)
        {
            return rotation * Microsoft.Xna.Framework.Matrix.CreateRotationX(-Microsoft.Xna.Framework.MathHelper.PiOver2);
        }

        /// <summary>
        /// Appends a +90° turn about X; applied to identity, Up becomes (0, 0, 1), the +Z
        /// direction.
        /// </summary>
        private Microsoft.Xna.Framework.Matrix Z_minus(Microsoft.Xna.Framework.Matrix rotation)
        {
            return rotation * Microsoft.Xna.Framework.Matrix.CreateRotationX(Microsoft.Xna.Framework.MathHelper.PiOver2);
        }

        /// <summary>
        /// Gives each directory a box of plus and minus Radius around its origin, except on the
        /// face its Up axis points to, which is scaled by emptyBranchOverlap. CalculateTranslations
        /// starts stacking children from that face. The recursion only continues through
        /// directories whose axis FindAxis recognises. Example: Radius 0.5 along -Y with
        /// emptyBranchOverlap 2 gives Minus (-0.5, -1, -0.5) and Plus (0.5, 0.5, 0.5).
        /// </summary>
        private void CalculateBb(List<GraphicalNode> branch)
        {
            int i = 0;
            for (i = 0; i < branch.Count; i++)
            {
                if (branch[i].Dir)
                {
                    string axis = FindAxis(branch[i]);
                    if (axis != null)
                    {
                        switch (axis)
                        {
                            case "X":
                                branch[i].BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch[i].Radius, -branch[i].Radius, -branch[i].Radius);
                                branch[i].BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch[i].Radius * Fe.par.emptyBranchOverlap, branch[i].Radius, branch[i].Radius);
                                CalculateBb(branch[i].Branch);
                                break;

                            case "-X":
                                branch[i].BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch[i].Radius * Fe.par.emptyBranchOverlap, -branch[i].Radius, -branch[i].Radius);
                                branch[i].BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch[i].Radius, branch[i].Radius, branch[i].Radius);
                                CalculateBb(branch[i].Branch);
                                break;

                            case "Y":
                                branch[i].BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch[i].Radius, -branch[i].Radius, -branch[i].Radius);
                                branch[i].BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch[i].Radius, branch[i].Radius * Fe.par.emptyBranchOverlap, branch[i].Radius);
                                CalculateBb(branch[i].Branch);
                                break;

                            case "-Y":
                                branch[i].BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch[i].Radius, -branch[i].Radius *Fe.par.emptyBranchOverlap, -branch[i].Radius);
                                branch[i].BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch[i].Radius, branch[i].Radius, branch[i].Radius);
                                CalculateBb(branch[i].Branch);
                                break;

                            case "Z":
                                branch[i].BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch[i].Radius, -branch[i].Radius, -branch[i].Radius);
                                branch[i].BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch[i].Radius, branch[i].Radius, branch[i].Radius * Fe.par.emptyBranchOverlap);
                                CalculateBb(branch[i].Branch);
                                break;

                            case "-Z":
                                branch[i].BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch[i].Radius, -branch[i].Radius, -branch[i].Radius * Fe.par.emptyBranchOverlap);
                                branch[i].BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch[i].Radius, branch[i].Radius, branch[i].Radius);
                                CalculateBb(branch[i].Branch);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Names the axis the node's Up vector lies on. It tests +X, -X, +Y, -Y, +Z, -Z in that
        /// order, each as an exact comparison with ±1, and returns null when none matches.
        /// </summary>
        public string FindAxis(GraphicalNode branch)
        {
            if (branch.rotation.Up.X == 1)
            {
                return "X";
            }
            else if (branch.rotation.Up.X == -1)
            {
                return "-X";
            }
            else if (branch.rotation.Up.Y == 1)
            {
                return "Y";
            }
            else if (branch.rotation.Up.Y == -1)
            {
                return "-Y";
            }
            else if (branch.rotation.Up.Z == 1)
            {
                return "Z";
            }
            else if (branch.rotation.Up.Z == -1)
            {
                return "-Z";
            }
            else return null;
        }

        /// <summary>
        /// Lays out each directory's children end to end along its Up axis, bottom-up.
        /// Subdirectories are processed first so their boxes and Height are final. Each child is
        /// then shifted past the parent's current far face plus a gap, and the parent's box grows
        /// to cover it. Height ends as the parent's extent along its axis, which its own parent
        /// uses to widen its box sideways.
        /// </summary>
        private void CalculateTranslations(GraphicalNode branch)
        {
            int i = 0;
            for (i = 0; i < branch.Branch.Count; i++)
            {
                if (branch.Branch[i].Dir)
                {
                  CalculateTranslations(branch.Branch[i]);
                }
            }
            // Up components are cast to int, so only values that truncate to ±1 select a case; the
            // Y and Z switches below repeat this pattern with the axis swapped.
            switch ((int)branch.rotation.Up.X)
            {
                case 1:
                    for (i = 0; i < branch.Branch.Count; i++)
                    {
                        // Offset = current far face + the child's near half-size + gap, so the
                        // child's -X face lands one gap beyond the previous extent. Example:
                        // parent face at 0.5, child box ±0.5 and gap 0.2 put the child's centre at
                        // 1.2, spanning 0.7 to 1.7.
                        branch.Branch[i].translation = branch.Branch[i].translation * Microsoft.Xna.Framework.Matrix.CreateTranslation
                          (new Microsoft.Xna.Framework.Vector3(branch.BbParametersPlus.X + Math.Abs(branch.Branch[i].BbParametersMinus.X) + CalculateBasicSpace(i, branch.Branch[i]), 0, 0));

                        // The far face then moves by the child's full width plus the same gap, 0.5
                        // + 1.0 + 0.2 = 1.7 in the example, which is where the next child starts.
                        branch.BbParametersPlus +=  new Microsoft.Xna.Framework.Vector3(Math.Abs(branch.Branch[i].BbParametersMinus.X) + branch.Branch[i].BbParametersPlus.X + CalculateBasicSpace(i, branch.Branch[i]), 0, 0);

                        // A child pointing sideways (±Y or ±Z here) sticks out from the parent's
                        // axis by its Height, so the box is widened on that side if needed;
                        // children along ±X add nothing sideways.
                        switch ((int)branch.Branch[i].rotation.Up.Y)
                        {
                            case 1: 
                                if (branch.BbParametersPlus.Y < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersPlus.X,branch.Branch[i].Height,branch.BbParametersPlus.Z);
                                } 
                                break;
                            case -1:
                                if(branch.BbParametersMinus.Y > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersMinus.X, -branch.Branch[i].Height, branch.BbParametersMinus.Z);
                                }
                                break;
                        }
                        switch ((int)branch.Branch[i].rotation.Up.Z)
                        {
                            case 1:
                                if (branch.BbParametersPlus.Z < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersPlus.X, branch.BbParametersPlus.Y, branch.Branch[i].Height);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.Z > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersMinus.X, branch.BbParametersMinus.Y, -branch.Branch[i].Height);
                                }
                                break;
                        }
                    }
                    // After the last child, one more Radius is added at both ends of the axis.
                    branch.BbParametersPlus +=  new Microsoft.Xna.Framework.Vector3(branch.Radius, 0, 0);
                    branch.BbParametersMinus +=  new Microsoft.Xna.Framework.Vector3(-branch.Radius, 0, 0);
                    // Height is the distance from the origin to the far face, padding included.
                    branch.Height = branch.BbParametersPlus.X;
                    break;
                // Mirror of +X: children are placed beyond BbParametersMinus.X by subtracting the
                // child's +X half-size and the gap, and the minus face grows outward.
                case -1:
                    for (i = 0; i < branch.Branch.Count; i++)
                    {
                        branch.Branch[i].translation = branch.Branch[i].translation * Microsoft.Xna.Framework.Matrix.CreateTranslation
                          (new Microsoft.Xna.Framework.Vector3(branch.BbParametersMinus.X - branch.Branch[i].BbParametersPlus.X - CalculateBasicSpace(i, branch.Branch[i]), 0, 0));

                        branch.BbParametersMinus +=  new Microsoft.Xna.Framework.Vector3(-(Math.Abs(branch.Branch[i].BbParametersMinus.X) + branch.Branch[i].BbParametersPlus.X) - CalculateBasicSpace(i, branch.Branch[i]), 0, 0);

                        switch ((int)branch.Branch[i].rotation.Up.Y)
                        {
                            case 1:
                                if (branch.BbParametersPlus.Y < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersPlus.X, branch.Branch[i].Height, branch.BbParametersPlus.Z);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.Y > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersMinus.X, -branch.Branch[i].Height, branch.BbParametersMinus.Z);
                                }
                                break;
                        }
                        switch ((int)branch.Branch[i].rotation.Up.Z)
                        {
                            case 1:
                                if (branch.BbParametersPlus.Z < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersPlus.X, branch.BbParametersPlus.Y, branch.Branch[i].Height);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.Z > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersMinus.X, branch.BbParametersMinus.Y, -branch.Branch[i].Height);
                                }
                                break;
                        }
                    }
                    branch.BbParametersPlus += new Microsoft.Xna.Framework.Vector3(branch.Radius, 0, 0);
                    branch.BbParametersMinus += new Microsoft.Xna.Framework.Vector3(-branch.Radius, 0, 0);
                    // Negating the minus face keeps Height positive.
                    branch.Height = -branch.BbParametersMinus.X;
                    break;
            }
            // Same stacking along Y; sideways checks here cover children pointing along ±X or ±Z.
            switch ((int)branch.rotation.Up.Y)
            {
                case 1:
                    for (i = 0; i < branch.Branch.Count; i++)
                    {
                        branch.Branch[i].translation = branch.Branch[i].translation * Microsoft.Xna.Framework.Matrix.CreateTranslation
                          (new Microsoft.Xna.Framework.Vector3(0, branch.BbParametersPlus.Y + Math.Abs(branch.Branch[i].BbParametersMinus.Y) + CalculateBasicSpace(i, branch.Branch[i]), 0));

                        branch.BbParametersPlus += new Microsoft.Xna.Framework.Vector3(0, Math.Abs(branch.Branch[i].BbParametersMinus.Y) + branch.Branch[i].BbParametersPlus.Y + CalculateBasicSpace(i, branch.Branch[i]), 0);

                        switch ((int)branch.Branch[i].rotation.Up.X)
                        {
                            case 1:
                                if (branch.BbParametersPlus.X < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.Branch[i].Height, branch.BbParametersPlus.Y, branch.BbParametersPlus.Z);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.X > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch.Branch[i].Height, branch.BbParametersMinus.Y, branch.BbParametersMinus.Z);
                                }
                                break;
                        }
                        switch ((int)branch.Branch[i].rotation.Up.Z)
                        {
                            case 1:
                                if (branch.BbParametersPlus.Z < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersPlus.X, branch.BbParametersPlus.Y, branch.Branch[i].Height);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.Z > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersMinus.X, branch.BbParametersMinus.Y, -branch.Branch[i].Height);
                                }
                                break;
                        }
                    }
                    branch.BbParametersPlus += new Microsoft.Xna.Framework.Vector3(0, branch.Radius, 0);
                    branch.BbParametersMinus += new Microsoft.Xna.Framework.Vector3(0, -branch.Radius, 0);
                    branch.Height = branch.BbParametersPlus.Y;
                    break;
                // Mirror along -Y, growing BbParametersMinus.Y downward.
                case -1:
                    for (i = 0; i < branch.Branch.Count; i++)
                    {
                        branch.Branch[i].translation = branch.Branch[i].translation * Microsoft.Xna.Framework.Matrix.CreateTranslation
                          (new Microsoft.Xna.Framework.Vector3(0, branch.BbParametersMinus.Y - branch.Branch[i].BbParametersPlus.Y - CalculateBasicSpace(i, branch.Branch[i]), 0));

                        branch.BbParametersMinus +=  new Microsoft.Xna.Framework.Vector3(0, -(Math.Abs(branch.Branch[i].BbParametersMinus.Y) + branch.Branch[i].BbParametersPlus.Y) - CalculateBasicSpace(i, branch.Branch[i]), 0);

                        switch ((int)branch.Branch[i].rotation.Up.X)
                        {
                            case 1:
                                if (branch.BbParametersPlus.X < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.Branch[i].Height, branch.BbParametersPlus.Y, branch.BbParametersPlus.Z);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.X > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch.Branch[i].Height, branch.BbParametersMinus.Y, branch.BbParametersMinus.Z);
                                }
                                break;
                        }
                        switch ((int)branch.Branch[i].rotation.Up.Z)
                        {
                            case 1:
                                if (branch.BbParametersPlus.Z < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersPlus.X, branch.BbParametersPlus.Y, branch.Branch[i].Height);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.Z > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersMinus.X, branch.BbParametersMinus.Y, -branch.Branch[i].Height);
                                }
                                break;
                        }
                    }
                    branch.BbParametersPlus += new Microsoft.Xna.Framework.Vector3(0, branch.Radius, 0);
                    branch.BbParametersMinus += new Microsoft.Xna.Framework.Vector3(0, -branch.Radius, 0);
                    branch.Height = -branch.BbParametersMinus.Y;
                    break;
            }
            // Same stacking along Z; sideways checks cover children pointing along ±X or ±Y.
            switch ((int)branch.rotation.Up.Z)
            {
                case 1:
                    for (i = 0; i < branch.Branch.Count; i++)
                    {
                        branch.Branch[i].translation = branch.Branch[i].translation * Microsoft.Xna.Framework.Matrix.CreateTranslation
                          (new Microsoft.Xna.Framework.Vector3(0, 0, branch.BbParametersPlus.Z + Math.Abs(branch.Branch[i].BbParametersMinus.Z) + CalculateBasicSpace(i, branch.Branch[i])));

                        branch.BbParametersPlus += new Microsoft.Xna.Framework.Vector3(0, 0, Math.Abs(branch.Branch[i].BbParametersMinus.Z) + branch.Branch[i].BbParametersPlus.Z + CalculateBasicSpace(i, branch.Branch[i]));

                        switch ((int)branch.Branch[i].rotation.Up.X)
                        {
                            case 1:
                                if (branch.BbParametersPlus.X < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.Branch[i].Height, branch.BbParametersPlus.Y, branch.BbParametersPlus.Z);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.X > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch.Branch[i].Height, branch.BbParametersMinus.Y, branch.BbParametersMinus.Z);
                                }
                                break;
                        }
                        switch ((int)branch.Branch[i].rotation.Up.Y)
                        {
                            case 1:
                                if (branch.BbParametersPlus.Y < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersPlus.X, branch.Branch[i].Height, branch.BbParametersPlus.Z);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.Y > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersMinus.X, -branch.Branch[i].Height, branch.BbParametersMinus.Z);
                                }
                                break;
                        }
                    }
                    branch.BbParametersPlus += new Microsoft.Xna.Framework.Vector3(0, 0, branch.Radius);
                    branch.BbParametersMinus += new Microsoft.Xna.Framework.Vector3(0, 0, -branch.Radius);
                    branch.Height = branch.BbParametersPlus.Z;
                    break;
                // Mirror along -Z, growing BbParametersMinus.Z outward.
                case -1:
                    for (i = 0; i < branch.Branch.Count; i++)
                    {
                        branch.Branch[i].translation = branch.Branch[i].translation * Microsoft.Xna.Framework.Matrix.CreateTranslation
                          (new Microsoft.Xna.Framework.Vector3(0, 0, branch.BbParametersMinus.Z - branch.Branch[i].BbParametersPlus.Z - CalculateBasicSpace(i, branch.Branch[i])));

                        branch.BbParametersMinus += new Microsoft.Xna.Framework.Vector3(0, 0, -(Math.Abs(branch.Branch[i].BbParametersMinus.Z) + branch.Branch[i].BbParametersPlus.Z) - CalculateBasicSpace(i, branch.Branch[i]));

                        switch ((int)branch.Branch[i].rotation.Up.X)
                        {
                            case 1:
                                if (branch.BbParametersPlus.X < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.Branch[i].Height, branch.BbParametersPlus.Y, branch.BbParametersPlus.Z);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.X > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(-branch.Branch[i].Height, branch.BbParametersMinus.Y, branch.BbParametersMinus.Z);
                                }
                                break;
                        }
                        switch ((int)branch.Branch[i].rotation.Up.Y)
                        {
                            case 1:
                                if (branch.BbParametersPlus.Y < branch.Branch[i].Height)
                                {
                                    branch.BbParametersPlus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersPlus.X, branch.Branch[i].Height, branch.BbParametersPlus.Z);
                                }
                                break;
                            case -1:
                                if (branch.BbParametersMinus.Y > -branch.Branch[i].Height)
                                {
                                    branch.BbParametersMinus = new Microsoft.Xna.Framework.Vector3(branch.BbParametersMinus.X, -branch.Branch[i].Height, branch.BbParametersMinus.Z);
                                }
                                break;
                        }
                    }
                    branch.BbParametersPlus += new Microsoft.Xna.Framework.Vector3(0, 0, branch.Radius);
                    branch.BbParametersMinus += new Microsoft.Xna.Framework.Vector3(0, 0, -branch.Radius);
                    branch.Height = -branch.BbParametersMinus.Z;
                    break;
            }
        }

        /// <summary>
        /// Gap before a child: its Radius (directory) or cubeSide (type node) divided by
        /// spaceBetweenObjects, multiplied by firstObjectOffset for the first child only. Example:
        /// a size of 0.5 with spaceBetweenObjects 5 gives 0.1, and with firstObjectOffset 2 as
        /// first child it gives 0.2. The two calls made per child in CalculateTranslations pass the
        /// same arguments and so get the same gap.
        /// </summary>
        private float CalculateBasicSpace(int index, GraphicalNode branch)
        {
                float EmptySpace;
                    
                if (branch.Dir)
                    {
                        EmptySpace = branch.Radius / Fe.par.spaceBetweenObjects;
                    }
                    else
                    {
                        EmptySpace = branch.cubeSide / Fe.par.spaceBetweenObjects;
                    }
                if (index == 0) EmptySpace *= Fe.par.firstObjectOffset;
                return EmptySpace;
            }

        /// <summary>
        /// Turns the per-parent offsets from CalculateTranslations into accumulated ones, top-down.
        /// Each child's translation is multiplied by its parent's, which already holds every
        /// ancestor's offset because a child is updated before the recursion into it. translation
        /// is non-identity only on the root call, so oTranslation reaches each top-level child once
        /// and deeper nodes through their parents.
        /// </summary>
        private void MultiTransform(GraphicalNode branch, Microsoft.Xna.Framework.Matrix translation, int oneTime)
        {
            int i = 0;
            for (i = 0; i < branch.Branch.Count; i++)
            {
                // This update must come before recursing into the child, since the recursion reads
                // the child's translation as the parent's.
                branch.Branch[i].translation *= branch.translation * translation;
                if (branch.Branch[i].Dir)
                {
                    // Deeper calls pass Identity and 0 so oTranslation is not applied again.
                    MultiTransform(branch.Branch[i], Microsoft.Xna.Framework.Matrix.Identity,0);
                }
            }
            // The root's own translation is updated last; updating it first would give its
            // children oTranslation twice, once through the root's translation and once directly.
            if(oneTime == 1)
            {
                branch.translation = branch.translation * translation;
            }
        }
    }
}
