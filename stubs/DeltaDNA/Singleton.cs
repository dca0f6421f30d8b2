// Stand-in for DeltaDNA.Singleton<T> (DeltaDNA SDK): one component per type, made on first use and kept across scenes.
using UnityEngine;

namespace DeltaDNA
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject holder = new GameObject("(singleton) " + typeof(T).Name);
                        instance = holder.AddComponent<T>();
                        DontDestroyOnLoad(holder);
                    }
                }
                return instance;
            }
        }
    }
}
