using UnityEngine;

namespace NewJob
{
    /// <summary>
    /// Marks an apple picked from an ArbolBehaviour tree, so ManzanaTrigger counts it into a crate.
    /// </summary>
    public class ManzanaBehaviour : MonoBehaviour
    {
    }
}
