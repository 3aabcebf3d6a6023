using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// The same singleton as CasualUtilities.Singleton under this namespace: both names share one
    /// instance per type.
    /// </summary>
    public abstract class Singleton<T> : CasualUtilities.Singleton<T> where T : MonoBehaviour
    {
    }
}
