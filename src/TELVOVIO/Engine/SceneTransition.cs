using System.Collections;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// On the transition prefab: after its short animation time it lets Operation's scene
    /// activate; with no operation it loads the menu scene.
    /// </summary>
    public class SceneTransition : BaseMonoBehaviour
    {
        public AsyncOperation Operation;
        public float m_duration = 0.5f;

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(m_duration);

            if (Operation != null)
                Operation.allowSceneActivation = true;
            else
                SceneLoader.LoadScene(MenuParameters.Get().menuSceneName);
        }
    }
}
