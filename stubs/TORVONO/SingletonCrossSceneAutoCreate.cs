// Stand-in for TORVONO.SingletonCrossSceneAutoCreate<T>, the analytics package's own singleton
// base: a component that is made on first use on an object of its own and kept across scene loads.
using UnityEngine;

namespace TORVONO
{
    public abstract class SingletonCrossSceneAutoCreate<T> : MonoBehaviour where T : SingletonCrossSceneAutoCreate<T>
    {
        private static T _instance;

        /// <summary>
        /// The live instance: the one in the scene if there is one, else a new object carrying T
        /// that survives scene loads. A destroyed instance is replaced on the next use.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        _instance = go.AddComponent<T>();
                    }
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }
    }
}
