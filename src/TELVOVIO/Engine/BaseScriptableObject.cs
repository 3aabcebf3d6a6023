using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Common base of the project's settings assets; adds nothing.
    /// </summary>
    public class BaseScriptableObject : ScriptableObject
    {
    }
}
