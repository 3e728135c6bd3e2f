using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// One instance for the scene, registered by its Awake; a second one destroys itself. It is
    /// never made on demand, and Inited is false once it is destroyed.
    /// </summary>
    public class wqLocalSingletonBehaviour<T> : MonoBehaviour where T : wqLocalSingletonBehaviour<T>
    {
        protected static T instance;

        public static T I
        {
            get { return instance; }
        }

        public static T Instance
        {
            get { return I; }
        }

        public static bool Inited
        {
            get { return instance != null; }
        }

        void Awake()
        {
            if (instance != null)
            {
                Destroy(this);
                return;
            }
            instance = (T)this;
            DoAwake();
        }

        void OnDestroy()
        {
            if (instance != this)
                return;
            DoDestroy();
            instance = null;
        }

        public virtual void DoAwake()
        {
        }

        public virtual void DoDestroy()
        {
        }
    }
}
