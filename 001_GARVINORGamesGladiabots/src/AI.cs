/*
 * Holds a behaviour graph as a flat list of nodes, each naming its children through OutputIDs, and
 * persists it through the StorableObject base. New IDs are the last list entry's ID plus one, so
 * list order decides which IDs are free. Add, duplicate, delete and reset save at once. Save first
 * cleans every node's links, dropping repeats and IDs with no node, then orders each node's
 * children by x position before the base save. Nodes store no parent links, so parents are found
 * by scanning all nodes.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.Collection;
using GARVINOR.Plugins.DataStorage;
using Newtonsoft.Json;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    [System.Serializable]
    public class AI : StorableObject
    {
        //Fields
        [JsonProperty]
        public List<AINode> Nodes;
        [JsonProperty]
        public bool ContinueOnInvalidAction = true;

        //Constructors
        public AI()
        {
            Nodes = new List<AINode>();
        }

        public AI(string aiName)
            : base(aiName)
        {
            Nodes = new List<AINode>();
        }

        //Data manipulation
        public override void CopyData(StorableObject originalObject)
        {
            base.CopyData(originalObject);
            // The cast throws if the object passed in is not an AI.
            AI originalAI = (AI)originalObject;

            // A new list replaces the old one rather than sharing the original's, then one AINode
            // is built from each original node.
            Nodes = new List<AINode>();

            for (int nodeIndex = 0; nodeIndex < originalAI.Nodes.Count; nodeIndex++)
            {
                AINode originalNode = originalAI.Nodes[nodeIndex];
                AINode copyNode = new AINode(originalNode);
                Nodes.Add(copyNode);
            }

            ContinueOnInvalidAction = originalAI.ContinueOnInvalidAction;
        }

        public int GetNextNodeID()
        {
            if (Nodes != null && Nodes.Count > 0)
            {
                // With IDs 1, 2, 5 in that order, the next ID is 6. Removing the last node makes
                // its ID available again.
                return Nodes[Nodes.Count - 1].ID + 1;
            }

            // A null or empty list starts numbering at 1.
            return 1;
        }

        public void AddRootNode(bool save = true)
        {
            AINode rootNode = new AINode(AINodeType.Root, Vector2.zero);
            AddNode(rootNode, save);
        }

        public AINode GetRootNode()
        {
            for (int nodeIndex = 0; nodeIndex < Nodes.Count; nodeIndex++)
            {
                AINode node = Nodes[nodeIndex];
                if (node.Type == AINodeType.Root)
                {
                    return node;
                }
            }

            // Callers get null when no node has the Root type.
            Debug.LogError("Unable to get root node for \"" + Name + "\" ai!");
            return null;
        }

        public AINode GetNode(int nodeID)
        {
            for (int nodeIndex = 0; nodeIndex < Nodes.Count; nodeIndex++)
            {
                AINode node = Nodes[nodeIndex];
                if (node.ID == nodeID)
                {
                    return node;
                }
            }

            return null;
        }

        public void GetNodeParents(int childNodeID, ref List<AINode> parentNodes)
        {
            CollectionTools.Init(ref parentNodes);
            for (int nodeIndex = 0; nodeIndex < Nodes.Count; nodeIndex++)
            {
                AINode potentialParent = Nodes[nodeIndex];
                // Contains means a parent is listed once even if the child's ID appears twice in
                // its outputs.
                if (potentialParent.OutputIDs.Contains(childNodeID))
                {
                    parentNodes.Add(potentialParent);
                }
            }
        }

        public int GetNodeParentsCount(int childNodeID)
        {
            int parentCount = 0;
            for (int nodeIndex = 0; nodeIndex < Nodes.Count; nodeIndex++)
            {
                AINode potentialParent = Nodes[nodeIndex];
                if (potentialParent.OutputIDs.Contains(childNodeID))
                {
                    parentCount++;
                }
            }

            return parentCount;
        }

        public void AddNode(AINode node, bool save = true)
        {
            // Any ID already on the node is overwritten.
            node.ID = GetNextNodeID();
            Nodes.Add(node);

            // Passing false skips persisting, as AddRootNode(false) allows.
            if (save)
            {
                Save();
            }
        }

        public int DuplicateNode(AINode originalNode, Vector2 duplicatePosition)
        {
            AINode duplicateNode = new AINode(originalNode, GetNextNodeID(), duplicatePosition);
            Nodes.Add(duplicateNode);
            Save();
            return duplicateNode.ID;
        }

        public void DeleteNode(AINode node)
        {
            // Other nodes' OutputIDs still hold this ID until Save, called next, drops links to
            // missing nodes.
            Nodes.Remove(node);
            Save();
        }

        public void Reset()
        {
            for (int nodeIndex = 0; nodeIndex < Nodes.Count; nodeIndex++)
            {
                AINode node = Nodes[nodeIndex];
                if (node.Type == AINodeType.Root)
                {
                    continue;
                }
                Nodes.Remove(node);
                // Stepping back keeps the node that slid into this slot from being skipped. In
                // [Root, A, B], removing A moves B to index 1, and the loop returns to index 1.
                nodeIndex--;
            }
            Save();
        }

        //Saving and Loading
        public override void Save()
        {
            List<int> alreadyExistingLinks = new List<int>();
            for (int nodeIndex = 0; nodeIndex < Nodes.Count; nodeIndex++)
            {
                AINode node = Nodes[nodeIndex];
                // Seen IDs are tracked per node, so two different nodes may link to the same
                // child.
                alreadyExistingLinks.Clear();
                for (int linkedIDIndex = 0; linkedIDIndex < node.OutputIDs.Count; linkedIDIndex++)
                {
                    int linkedID = node.OutputIDs[linkedIDIndex];

                    if (alreadyExistingLinks.Contains(linkedID))
                    {
                        // A repeated link is removed and the index stepped back so the next entry
                        // is not skipped.
                        node.OutputIDs.RemoveAt(linkedIDIndex);
                        linkedIDIndex--;
                    }
                    else
                    {
                        alreadyExistingLinks.Add(linkedID);

                        AINode linkedNode = GetNode(linkedID);
                        if (linkedNode == null)
                        {
                            // A link to an ID with no node is removed the same way.
                            node.OutputIDs.RemoveAt(linkedIDIndex);
                            linkedIDIndex--;
                        }
                    }
                }
                node.OutputIDs.Sort(delegate(int id1, int id2)
                {
                    // Children end up left to right. Outputs at x = 3 and x = -1 sort to the -1
                    // child first. Every remaining ID now has a node.
                    return GetNode(id1).Position.x.CompareTo(GetNode(id2).Position.x);
                });
            }
            // Cleanup runs before the base save, so stored links hold no repeats and no missing
            // targets.
            base.Save();
        }
    }
}
