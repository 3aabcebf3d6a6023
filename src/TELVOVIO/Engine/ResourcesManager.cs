using UnityEngine;

namespace TELVOVIO.Engine
{
    public static class ResourcesManager
    {
        /// <summary>
        /// The asset at path under a Resources folder, null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            return Resources.Load(path);
        }
    }
}
