/*
 * A named point in the travel graph, holding its map and world positions, its visibility and
 * explored flags, an undirected neighbour list and per-search cost fields. Visible nodes can also
 * create a trigger that marks them explored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FastTravel
{

    public class Node
    {
        public string id;
        public string name;
        public bool isVisible;
        public bool isExplored;
        public Vector2 mapPosition;
        public Vector3 worldPosition;
        public List<Node> neighbors = new List<Node>();
        public Node parentNode;
        /// <summary>
        /// Scratch values for a path search. fCost is their sum, and Reset clears them along with
        /// parentNode.
        /// </summary>
        public float gCost, hCost;
        public float fCost => gCost + hCost;

        private GameObject colliderObject;
        private BoxCollider boxCollider;
        
        public Node(string id, string name, Vector2 mapPosition, Vector3 worldPosition, bool isVisible = false)
        {
            this.id = id;
            this.name = name;
            this.mapPosition = mapPosition;
            this.worldPosition = worldPosition;
            this.isVisible = isVisible;
        }

        public void Reset()
        {
            gCost = 0f;
            hCost = 0f;
            parentNode = null;
        }

        /// <summary>
        /// Keeps links symmetric and free of duplicates, so adding the same pair twice, in either
        /// order, leaves one entry on each side.
        /// </summary>
        public void AddNeighbor(Node neighbor)
        {
            if (!neighbors.Contains(neighbor))
            {
                neighbors.Add(neighbor);
            }

            if (!neighbor.neighbors.Contains(this))
            {
                neighbor.neighbors.Add(this);
            }
        }

        public void RemoveNeighbor(Node neighbor)
        {
            if (neighbors.Contains(neighbor))
            {
                neighbors.Remove(neighbor);
            }

            if (neighbor.neighbors.Contains(this))
            {
                neighbor.neighbors.Remove(this);
            }
        }

        /// <summary>
        /// Removes this node from each neighbour's list before emptying its own list, so no
        /// neighbour keeps a one-way link back.
        /// </summary>
        public void ClearNeighbors()
        {
            foreach (Node neighbor in neighbors)
            {
                neighbor.neighbors.Remove(this);
            }

            neighbors.Clear();
        }

        /// <summary>
        /// Only visible nodes get a trigger: a 50-unit cube centred on worldPosition, whose
        /// NodeColliderBehaviour points back at this node.
        /// </summary>
        public void CreateCollider()
        {
            if (!isVisible)
            {
                return;
            }
            
            colliderObject = new GameObject(id + "_collider");
            colliderObject.transform.position = worldPosition;

            boxCollider = colliderObject.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3(50, 50, 50);
            boxCollider.isTrigger = true;

            NodeColliderBehaviour colliderBehaviour = colliderObject.AddComponent<NodeColliderBehaviour>();
            colliderBehaviour.node = this;
        }
    }
}
