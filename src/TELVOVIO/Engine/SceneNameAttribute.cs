using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Marks a string field that holds a scene name.
    /// </summary>
    public class SceneNameAttribute : PropertyAttribute
    {
        public bool required;

        public SceneNameAttribute(bool p_required)
        {
            required = p_required;
        }
    }
}
