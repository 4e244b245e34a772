/*
 * Serialized form of the explored flags: one id and flag per node.
 */
using System.Collections.Generic;

namespace FastTravel
{
    public class SaveData
    {
        public List<SaveDataList> save = new List<SaveDataList>();
    }

    public class SaveDataList
    {
        public string id;
        public bool isExplored;
    }
}
