using UnityEngine;

namespace TimeManagerEngine
{
    public class BaseMapObject : BaseObject
    {
        [HideInInspector]
        public int neededWorkers;
        /// <summary>
        /// Workers now at the object; each Unit counts itself in on arrival and out when done.
        /// </summary>
        [HideInInspector]
        public int arrivedWorkers;

        public bool IsAllWorkersArrived
        {
            get { return arrivedWorkers >= neededWorkers; }
        }
    }
}
