using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace valnoVex
{
    /// <summary>
    /// Be aware this will not prevent a non singleton constructor
    ///   such as `T myT = new T();`
    /// To prevent that, add `protected T () {}` to your singleton class.
    /// 
    /// As a note, this is made as MonoBehaviour because we need Coroutines.
    /// </summary>
    public abstract class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {

        private static T _instance;

        // 线程锁。lock只能作用在引用类型对象，不能是null
        private static object _lock = new object();

        private static bool applicationIsQuitting = false;//取消获取

        protected SingletonMono()
        {
        }


        public static T Instance
        {
            get
            {
                // Once the kept copy has been destroyed this stays true for the rest of the
                // process, so every later access returns null instead of building a new object.
                if (applicationIsQuitting)
                {
                    Debug.LogWarning("[Singleton] Instance '" + typeof(T) +
                        "' already destroyed on application quit." +
                        " Won't create again - returning null.");
                    return null;
                }
                // The lock guards only the lookup-and-create path; Unity objects must still be
                // touched from the main thread.
                lock (_lock)//lock和_lock一一对应
                {
                    if (_instance == null)
                    {
                        _instance = (T)FindObjectOfType(typeof(T));

                        // When duplicates exist, the first one found is kept and returned without
                        // the DontDestroyOnLoad call below.
                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            Debug.LogError("[Singleton] Something went really wrong " +
                                " - there should never be more than 1 singleton!" +
                                " Reopening the scene might fix it.");
                            return _instance;
                        }

                        if (_instance == null)
                        {
                            // Created on demand when no scene object carries T, so the first
                            // access from any scene produces a persistent host object.
                            GameObject singleton = new GameObject();
                            _instance = singleton.AddComponent<T>();
                            singleton.name = "(singleton) " + typeof(T).ToString();

                            DontDestroyOnLoad(singleton);

                            Debug.Log("[Singleton] An instance of " + typeof(T) +
                                " is needed in the scene, so '" + singleton +
                                "' was created with DontDestroyOnLoad.");
                        }
                        else
                        {
                            Debug.Log("[Singleton] Using instance already created: " +
                                _instance.gameObject.name);
                        }
                    }

                    return _instance;
                }
            }
        }

        /// <summary>
        /// Destroying the kept copy (or any copy while none is kept) sets the quitting flag, after
        /// which Instance returns null. A duplicate removed in Awake leaves it unset.
        /// </summary>
        public void OnDestroy()
        {


            Debug.Log(GetType().Name + "onDestory");
            if (_instance == null || _instance == this)
            {
                applicationIsQuitting = true;
            }

        }

        void Awake()
        {
            // A second copy arriving with a newly loaded scene destroys itself, so Init runs only
            // on the object that is kept.
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                Init();
            }
            DontDestroyOnLoad(gameObject);
        }
        /// <summary>
        /// Override point for setup that must happen once on the kept instance.
        /// </summary>
        protected virtual void Init()
        {

        }
    }
}
