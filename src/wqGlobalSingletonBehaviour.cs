using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// One instance for the program, kept across scenes; reading I makes it on a new GameObject
    /// when none exists.
    /// </summary>
    public class wqGlobalSingletonBehaviour<T> : wqLocalSingletonBehaviour<T> where T : wqGlobalSingletonBehaviour<T>
    {
        public new static T I
        {
            get
            {
                if (instance == null)
                    new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }

        public new static T Instance
        {
            get { return I; }
        }
    }
}
