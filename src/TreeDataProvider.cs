/*
 * Declares a contract for path-keyed tree data: fetching a node or its child list, checking a
 * path, and deriving names, types and descriptions from strings.
 */
using System.Collections.Generic;

namespace _3D_FileExplorer
{
    interface TreeDataProvider
    {
        Node getNode(string path);
        List<Node> getChildrenOfNode(string path);
        string GetType(string name);
        string GetShortName(string name);
        bool VerifyPath(string path);
        string GetNoDotsShortName(string name);
        string GetName(string id);
        string GetDescription(string id);
        string GetAncestorsPath(string path);
    }
}
