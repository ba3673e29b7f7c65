using UnityEngine;

namespace CalbeVio.Singleton
{
    /// <summary>
    /// One object of T per game: Instance finds the object the scene holds, or creates one, and
    /// keeps it across scene loads. HasInstance checks without creating.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (T) FindObjectOfType(typeof(T));
                    if (instance == null)
                    {
                        GameObject singleton = new GameObject("(singleton) " + typeof(T).Name);
                        instance = singleton.AddComponent<T>();
                    }
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null || FindObjectOfType(typeof(T)) != null; }
        }

        public virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
