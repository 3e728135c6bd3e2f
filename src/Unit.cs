/*
 * Runs one worker through two phases on game time: walking from its house to its target, then
 * working there until workTime is used up. It tells ActionsQueueManager.I when it arrives and when
 * it finishes, and keeps the target's arrivedWorkers and the house's busyWorkers counts in step
 * with those two moments.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// A worker sent from its house: walks to its target and works there on game time, then
    /// gives itself back to the house.
    /// </summary>
    public class Unit : MonoBehaviour
    {
        #region inspector fields

        public float speed = 50.0f;
        public float workTime = 2.0f;

        #endregion

        #region public

        [HideInInspector]
        public House house;
        [HideInInspector]
        public BaseObject target;
        [HideInInspector]
        public ActionType action;

        #endregion

        float walked;
        bool arrived;

        void Update()
        {
            var mapTarget = target as BaseMapObject;
            if (!arrived)
            {
                walked += speed * AppTimer.I.gameDTime;
                // Walking is tracked only as distance covered, and the unit stays in place until
                // walked reaches the house-to-target distance; for example, at speed 50 a target
                // 100 away is reached after 2 game seconds, and then the unit jumps onto it.
                if (walked < Vector3.Distance(house.transform.position, target.transform.position))
                    return;
                arrived = true;
                transform.position = target.transform.position;
                if (mapTarget != null)
                    mapTarget.arrivedWorkers++;
                ActionsQueueManager.I.WorkerArrived(this, action, target);
            }
            else
            {
                workTime -= AppTimer.I.gameDTime;
                if (workTime > 0)
                    return;
                if (mapTarget != null)
                    mapTarget.arrivedWorkers--;
                // The counts are undone before the manager is told and the object is destroyed, so
                // the house has this worker free again in the same frame.
                house.busyWorkers--;
                ActionsQueueManager.I.WorkerFinishedWork(this, action, target);
                Destroy(gameObject);
            }
        }
    }
}
