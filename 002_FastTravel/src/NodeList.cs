/*
 * Keys nodes by id and links pairs by id. Dictionary.Add throws on a repeated id, and Neighbors
 * throws on an id that was never added.
 */
using System.Collections.Generic;

namespace FastTravel
{
    struct Location
    {
        public string id;
        public string name;

        public Location(string id, string name)
        {
            this.id = id;
            this.name = name;
        }
    }
    
    class NodeList
    {
        public Dictionary<string, Node> nodes = new Dictionary<string, Node>();

        public void Add(Node node)
        {
            nodes.Add(node.id, node);
        }

        public void Neighbors(string id1, string id2)
        {
            nodes[id1].AddNeighbor(nodes[id2]);
        }
    }
}
