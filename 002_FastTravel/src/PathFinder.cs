/*
 * Finds a route over a graph of Nodes from the player's current position to a chosen target node.
 * The constructor stores two synthetic nodes in the shared dictionary under fixed keys: one for
 * the player and one for the nearest point on the graph. Find projects the player onto every
 * neighbor segment to place the closest node, then runs A* from the player node and stores the
 * result in nodePath. Costs and parent links are written onto the shared Node objects themselves,
 * so each search leaves state on them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Class to find navigation nodes and path to player
/// </summary>
namespace FastTravel
{
    internal class PathFinder
    {
        /// <summary>
        /// Shared with the caller; the constructor adds the player_point and closest_point entries
        /// to it.
        /// </summary>
        private Dictionary<string, Node> nodes;
        /// <summary>
        /// Holds the result of the last completed search, running from the first node after the
        /// player up to and including the target; it is left unchanged when no path is found.
        /// </summary>
        public List<Node> nodePath = new List<Node>();

        private GameObject player;

        private Node playerNode;
        private Node closestNode;
        private Node targetNode;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="player"></param>
        public PathFinder(Dictionary<string, Node> nodes, GameObject player)
        {
            this.nodes = nodes;
            this.player = player;

            // Positions start at zero; the player's position is copied in before each search.
            playerNode = new Node("player_point", "Player Point", Vector2.zero, Vector3.zero, false);
            closestNode = new Node("closest_point", "Closest Point", Vector2.zero, Vector3.zero, false); 
            // A later load builds a new PathFinder over the same dictionary, so the earlier
            // synthetic nodes are unlinked and replaced.
            if (this.nodes.ContainsKey("closest_point"))
            {
                this.nodes["closest_point"].ClearNeighbors();
            }
            // Indexer assignment overwrites any earlier entries under these keys instead of
            // throwing on duplicates.
            this.nodes["player_point"] = playerNode;
            this.nodes["closest_point"] = closestNode;
        }

        /// <summary>
        ///     Finds closest navigation node to the player
        /// </summary>
        /// <param name="targetNode"></param>
        public void Find(Node targetNode)
        {
            this.targetNode = targetNode;
            // The closest node must be relinked before A* runs so its neighbors match the player's
            // current position.
            FindClosestNodePosition();
            CalculatePath();
        }

        /// <summary>
        ///     Finds the closest node
        /// </summary>
        private void FindClosestNodePosition()
        {
            playerNode.worldPosition = player.transform.position;
            // If no segment exists, closestNode keeps its previous position and neighbors.
            float minimumMagnitude = float.MaxValue;

            foreach (var nodeA in nodes.Values)
            {
                // Synthetic nodes are skipped at both ends, so the projection only ever lands on a
                // segment between real nodes.
                if (nodeA == playerNode || nodeA == closestNode)
                    continue;

                // A segment listed by both of its endpoints is tested twice; only a strictly
                // smaller distance replaces the best, so the first one found wins ties.
                for (var pass = 0; pass < nodeA.neighbors.Count; ++pass)
                {
                    var nodeB = nodeA.neighbors[pass];

                    if (nodeB == playerNode || nodeB == closestNode)
                        continue;

                    // Measured in full 3D, unlike GetDistance, which ignores height.
                    Vector3 closestPoint = FindNearestPointOnLine(nodeA.worldPosition, nodeB.worldPosition, player.transform.position);
                    float distance = (closestPoint - player.transform.position).magnitude;

                    if (distance < minimumMagnitude)
                    {
                        minimumMagnitude = distance;
                        closestNode.worldPosition = closestPoint;
                        // Each new best drops the previous links, leaving closestNode tied to the
                        // player node and the two ends of the nearest segment.
                        closestNode.ClearNeighbors();
                        closestNode.AddNeighbor(playerNode);
                        closestNode.AddNeighbor(nodeA);
                        closestNode.AddNeighbor(nodeB);
                    }
                }
            }
        }

        /// <summary>
        ///     Calculates the A* path from the player to the target node
        /// </summary>
        private void CalculatePath()
        {
            List<Node> openSet = new List<Node>();
            List<Node> closedSet = new List<Node>();

            // Other nodes need no reset, because any node not yet in the open set is accepted
            // whatever gCost it holds from an earlier search.
            playerNode.gCost = 0;
            playerNode.hCost = 0;

            openSet.Add(playerNode);

            while (openSet.Count > 0)
            {
                // Linear scan for the lowest fCost, with ties broken by the lower hCost; with a
                // plain list, each pick costs time proportional to the open set's size.
                Node currentNode = openSet[0];
                for (int pass = 0; pass < openSet.Count; ++pass)
                {
                    if (openSet[pass].fCost < currentNode.fCost || openSet[pass].fCost == currentNode.fCost && openSet[pass].hCost < currentNode.hCost)
                    {
                        if (!currentNode.Equals(openSet[pass]))
                        {
                            currentNode = openSet[pass];
                        }
                    }
                }

                openSet.Remove(currentNode);
                closedSet.Add(currentNode);

                if (currentNode.Equals(targetNode))
                {
                    // Following parentNode links from the target back to the player gives the
                    // route.
                    nodePath = RetracePath(playerNode, targetNode);

                    return;
                }

                foreach (Node nodeNeighbor in currentNode.neighbors)
                {
                    // Null entries and already expanded nodes are skipped.
                    if (nodeNeighbor == null || closedSet.Contains(nodeNeighbor))
                        continue;

                    float newCostToNeighbour = currentNode.gCost + GetDistance(currentNode, nodeNeighbor);
                    if (newCostToNeighbour < nodeNeighbor.gCost || !openSet.Contains(nodeNeighbor))
                    {
                        nodeNeighbor.gCost = newCostToNeighbour;
                        // The heuristic uses the same grid-style distance as the step cost.
                        nodeNeighbor.hCost = GetDistance(nodeNeighbor, targetNode);
                        nodeNeighbor.parentNode = currentNode;

                        if (!openSet.Contains(nodeNeighbor))
                        {
                            openSet.Add(nodeNeighbor);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Calculates the closest point in a segment
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="end"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private Vector3 FindNearestPointOnLine(Vector3 origin, Vector3 end, Vector3 point)
        {
            // When both ends coincide, Unity normalizes the zero vector to zero, so the result is
            // origin.
            Vector3 heading = (end - origin);
            float magnitudeMax = heading.magnitude;
            heading.Normalize();

            Vector3 lhs = point - origin;
            float dotP = Vector3.Dot(lhs, heading);
            // Clamping keeps the point on the segment. For example, origin (0,0,0), end (10,0,0)
            // and point (15,3,0) give a dot product of 15, clamped to 10, which returns (10,0,0).
            dotP = Mathf.Clamp(dotP, 0f, magnitudeMax);
            return origin + heading * dotP;
        }

        /// <summary>
        ///     Retraces the path from start node to end node
        /// </summary>
        /// <param name="startNode"></param>
        /// <param name="endNode"></param>
        /// <returns></returns>
        private List<Node> RetracePath(Node startNode, Node endNode)
        {
            // Built in reverse order, endNode -> startNode
            List<Node> path = new List<Node>();
            // The loop stops at startNode, so the player node is excluded and the target is
            // included.
            for (Node currentNode = endNode; currentNode != startNode; currentNode = currentNode.parentNode)
            {
                path.Add(currentNode);
            }

            path.Reverse();

            return path;
        }

        /// <summary>
        ///     Calculates the distance between two localized nodes
        /// </summary>
        /// <param name="nodeA"></param>
        /// <param name="nodeB"></param>
        /// <returns></returns>
        private float GetDistance(Node nodeA, Node nodeB)
        {
            // Only x and z are compared, so height differences are ignored.
            float distX = Mathf.Abs(nodeA.worldPosition.x - nodeB.worldPosition.x);
            float distY = Mathf.Abs(nodeA.worldPosition.z - nodeB.worldPosition.z);

            if (distX > distY)
            {
                // This charges 14 per diagonal unit and 10 per straight unit. For example, distX 5
                // and distY 2 give 14*2 + 10*3 = 58.
                return 14 * distY + 10 * (distX - distY);
            }

            return 14 * distX + 10 * (distY - distX);
        }
    }
}
