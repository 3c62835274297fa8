/*
 * Lazy Unity singleton base: Instance returns the cached T, otherwise adopts a T found in the
 * loaded scenes, otherwise creates a GameObject named after T's full name, keeps it across scene
 * loads and adds T to it; OnCreateInstance runs after each such lookup.
 */
using UnityEngine;
namespace DrareVo.Common {
    public abstract class ZalbeZaMono<T> : MonoBehaviour where T : MonoBehaviour {
        protected static T instance                 = default(T);

        protected ZalbeZaMono() { }

        public static T Instance {
            get {
                if (instance is ZalbeZaMono<T>) { return instance; }

                instance = FindObjectOfType(typeof(T)) as T;
                if (!(instance is ZalbeZaMono<T>)) {
                    GameObject holders = new GameObject(typeof(T).FullName);
                    DontDestroyOnLoad(holders);

                    instance = holders.AddComponent<T>();
                }

                (instance as ZalbeZaMono<T>).OnCreateInstance();

                return instance;
            }
        }

        public static void Destroy() {
            if (instance == null) { return; }

            Destroy(instance.gameObject);
            instance = null;
        }

        public virtual void Initialize() { }

        protected virtual void OnCreateInstance() { }

        /// <summary>
        /// Clearing the static reference lets the next Instance access find or create a fresh
        /// component.
        /// </summary>
        protected virtual void OnDestroy() {
            instance = null;
        }

        public static bool IsActive {
            get { return instance != null; }
        }
    }
}
