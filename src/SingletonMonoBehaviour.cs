using UnityEngine;

namespace MyDrama
{
    /// <summary>
    /// MonoBehaviour whose Instance is the component of type T that the engine woke last.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        #region Static Variables

        public static T Instance { get; private set; }

        #endregion

        #region Unity Functions

        protected virtual void Awake()
        {
            Instance = this as T;
        }

        #endregion
    }
}
