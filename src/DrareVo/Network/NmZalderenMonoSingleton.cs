/*
 * Lazy singleton for NmZalderenMono components, so the single instance can also receive dispatched
 * answers. Lookup and creation follow the same order as ZalbeZaMono, while Awake and OnDestroy
 * keep the static reference pointing at one live component.
 */
using UnityEngine;

namespace DrareVo.Network {
    public abstract class NmZalderenMonoSingleton<T> : NmZalderenMono where T : NmZalderenMono {
        private static T instance                   = default(T);

        protected NmZalderenMonoSingleton() { }

        public static T Instance {
            get {
                if (instance is NmZalderenMonoSingleton<T>) { return instance; }

                instance = FindObjectOfType(typeof(T)) as T;
                if (!(instance is NmZalderenMonoSingleton<T>)) {
                    GameObject holders = new GameObject(typeof(T).FullName);
                    DontDestroyOnLoad(holders);

                    instance = holders.AddComponent<T>();
                }

                (instance as NmZalderenMonoSingleton<T>).OnCreateInstance();

                return instance;
            }
        }

        /// <summary>
        /// The first component to wake becomes the instance and survives scene loads; any later
        /// copy destroys its whole GameObject.
        /// </summary>
        protected virtual void Awake() {
            if (instance == null) {
                instance = this as T;
                DontDestroyOnLoad(gameObject);
            }
            else {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Unity destroys the object later in the frame, so the reference is cleared here instead
        /// of waiting for OnDestroy.
        /// </summary>
        public static void Destroy() {
            if (instance == null) { return; }

            Destroy(instance.gameObject);
            instance = null;
        }

        public virtual void Initialize() { }

        protected virtual void OnCreateInstance() { }

        /// <summary>
        /// Only the current instance clears the reference, so a destroyed duplicate leaves it in
        /// place.
        /// </summary>
        protected virtual void OnDestroy() {
            if (instance == this as T) {
                instance = null;
            }
        }

        public static bool IsActive {
            get { return instance != null; }
        }
    }
}
