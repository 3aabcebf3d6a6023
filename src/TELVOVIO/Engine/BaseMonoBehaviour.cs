using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Common base of the project's behaviours; adds nothing.
    /// </summary>
    public class BaseMonoBehaviour : MonoBehaviour
    {
    }
}
