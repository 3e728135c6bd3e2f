/*
 * A house holds workersCount workers of workerType. SendWorker marks one as busy and creates a
 * Unit at the house's position, aimed at the target with the action. Player counts the rest,
 * workersCount minus busyWorkers, as free workers of that type.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Houses workers of one type and sends them out to work.
    /// </summary>
    public class House : BaseMapObject
    {
        #region inspector fields

        public ResourceType workerType;
        public int workersCount;

        #endregion

        #region public

        [HideInInspector]
        public int busyWorkers;

        public bool haveFreeWorkers
        {
            get { return busyWorkers < workersCount; }
        }

        #endregion

        public Unit SendWorker(BaseObject target, ActionType action)
        {
            busyWorkers++;
            var unit = new GameObject("worker").AddComponent<Unit>();
            unit.transform.position = transform.position;
            unit.house = this;
            unit.target = target;
            unit.action = action;
            return unit;
        }
    }
}
