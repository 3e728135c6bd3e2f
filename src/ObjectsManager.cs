using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
    /// <summary>
    /// The map's objects: the scene's own, and those that GameLogicManager adds.
    /// </summary>
    public class ObjectsManager : wqLocalSingletonBehaviour<ObjectsManager>
    {
        #region inspector fields

        public List<BaseObject> objects = new List<BaseObject>();

        #endregion

        /// <summary>
        /// The ways to the target from the houses of those worker types; onlyWithFreeWorkers keeps
        /// only houses that have a free worker.
        /// </summary>
        public Dictionary<PathInfo, House> GetPathesToPerformAction(BaseObject target, List<ResourceType> workersTypes, bool onlyWithFreeWorkers)
        {
            var pathes = new Dictionary<PathInfo, House>();
            foreach (var house in objects.OfType<House>())
            {
                if (workersTypes.Contains(house.workerType) && (!onlyWithFreeWorkers || house.haveFreeWorkers))
                    pathes.Add(new PathInfo { length = Vector3.Distance(house.transform.position, target.transform.position) }, house);
            }
            return pathes;
        }
    }
}
