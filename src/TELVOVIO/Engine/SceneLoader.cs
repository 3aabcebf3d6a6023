using UnityEngine;

namespace TELVOVIO.Engine
{
    public static class SceneLoader
    {
        public static void LoadScene(string sceneName)
        {
            Application.LoadLevel(sceneName);
        }

        /// <summary>
        /// Starts loading the scene in the background; a given loading screen prefab is shown under
        /// the UI root until the scene replaces it.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, GameObject loadingScreenPrefab)
        {
            if (loadingScreenPrefab != null)
                UnifiedUIRootTools.AddChild(loadingScreenPrefab);
            return Application.LoadLevelAsync(sceneName);
        }
    }
}
