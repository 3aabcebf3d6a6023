using UnityEngine;

namespace TELVOVIO.Engine
{
    public static class UnifiedUIRootTools
    {
        /// <summary>
        /// A copy of prefab under the first UI root.
        /// </summary>
        public static GameObject AddChild(GameObject prefab)
        {
            return NGUITools.AddChild(UIRoot.list[0].gameObject, prefab);
        }
    }
}
