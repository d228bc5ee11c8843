namespace valnoVex
{
    /// <summary>
    /// Singleton base for plain classes (models and managers that need no GameObject). The one
    /// instance is made on first use; init runs once on it, after it is stored, so code that init
    /// reaches may already ask for the instance. For MonoBehaviours use SingletonMono.
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        private static T _instance;

        public static T Instance
        {
            get { return getInstance(); }
        }

        public static T getInstance()
        {
            if (_instance == null)
            {
                _instance = new T();
                _instance.init();
            }
            return _instance;
        }

        /// <summary>
        /// Override point for setup that runs once, when the instance is made.
        /// </summary>
        protected virtual void init()
        {

        }
    }
}
