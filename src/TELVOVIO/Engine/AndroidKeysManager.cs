using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// A stack of back-key handlers: the back key (Escape) calls the last one pushed. Handlers of
    /// destroyed objects are dropped. Without an instance the calls do nothing.
    /// </summary>
    public class AndroidKeysManager : Singleton<AndroidKeysManager>
    {
        private List<EventDelegate.Callback> m_methods = new List<EventDelegate.Callback>();

        /// <summary>
        /// Puts method on top; unique first takes out any earlier push of it, so pushing it again
        /// moves it instead of stacking it twice.
        /// </summary>
        public static void PushMethod(EventDelegate.Callback method, bool unique = false)
        {
            if (Instance == null)
                return;
            if (unique)
                Instance.m_methods.RemoveAll(m => m == method);
            Instance.m_methods.Add(method);
        }

        /// <summary>
        /// Takes out the last push of method, if any.
        /// </summary>
        public static void RemoveMethod(EventDelegate.Callback method)
        {
            if (Instance == null)
                return;
            int index = Instance.m_methods.LastIndexOf(method);
            if (index >= 0)
                Instance.m_methods.RemoveAt(index);
        }

        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
                return;

            m_methods.RemoveAll(m => m.Target is Object && (Object)m.Target == null);
            if (m_methods.Count > 0)
                m_methods[m_methods.Count - 1]();
        }
    }
}
