using System;
namespace DrareVo.Common {
    /// <summary>   Zalbeza.
    ///             ZALDEREN 메시지 핸들러에서 사용할 싱글톤.
    ///             일반적으로 잘 사용되는 싱글톤 패턴에
    ///             Lock 오브젝트만 추가됨.</summary>
    public abstract class ZalbeZa<T> {
        private static T instance           = default(T);       //!< 싱글톤 인스턴스.
        private static object _sycLock      = new object();     //!< 싱크로 동기화 개체.
        protected ZalbeZa() { }

        /// <summary>   싱글톤 인스턴스. </summary>
        /// <value> The instance. </value>. 
        public static T Instance {
            // Double-checked creation under a lock. OnCreateInstance runs outside the lock on
            // every getter call that saw a null instance, so it can run more than once when
            // threads race.
            get {
                if (instance == null) {
                    lock (ZalbeZa<T>._sycLock) {
                        if (instance == null) {                            
                            // 비어있다면 생성한다. 
                            instance = Activator.CreateInstance<T>();
                        }
                    }
                    (instance as ZalbeZa<T>).OnCreateInstance();
                }

                return instance;
            }
        }

        /// <summary>
        /// Reports whether the instance already exists without creating it.
        /// </summary>
        public static bool IsActive {
            get { return instance != null; }
        }

        public virtual void Initialize() { }

        protected virtual void OnCreateInstance() { }
    }
}
