/*
 * Keeps one live instance per subclass type. The first object to run Awake becomes Instance and
 * later ones destroy their GameObject, so Instance stays null until that first Awake. The static
 * Destroy removes the instance and clears the slot for a replacement.
 */
using UnityEngine;

namespace CasualUtilities
{
    public abstract class Singleton : MonoBehaviour
    {
        public bool m_dontDestroyOnLoad = false;
    }
	
    public abstract class Singleton<T> : Singleton where T : MonoBehaviour
    {
		private static T m_instance = null;
		
		public static T Instance
		{
			get
			{
				return m_instance;
			}
		}
		
        protected virtual void Awake()
        {
            if (m_instance == null) 
            {
                m_instance = this as T;
                
                if (m_dontDestroyOnLoad)
                    DontDestroyOnLoad(this.gameObject);
            }
            else 
            {
                Destroy(this.gameObject);
            }
        }
		
		public static void Destroy()
		{
			T instance = Instance;
			Destroy(instance.gameObject);
			m_instance = null;
		}
    }
}
