using UnityEngine;

namespace NewJob
{
    /// <summary>
    /// Marks an orange picked from an Arbol2Behaviour tree, so NaranjaTrigger counts it into a
    /// crate.
    /// </summary>
    public class Manzana2Behaviour : MonoBehaviour
    {
    }
}
