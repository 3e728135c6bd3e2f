/*
 * A map object's base, whose inspector-set objectType drives most of its type checks. IsCastle and
 * IsGremlin test the component's class instead, so a Gremlin typed as a stone is both an obstacle
 * and a gremlin.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class BaseObject : MonoBehaviour
    {
        #region inspector fields

        public ObjectType objectType;

        #endregion

        #region public

        [HideInInspector]
        public ActionType currentAction_passive;

        public ObjectType ObjectType
        {
            get { return objectType; }
        }

        public bool IsWaterlily
        {
            get { return objectType == ObjectType.Obj_Waterlily; }
        }

        public bool IsHall
        {
            get { return objectType == ObjectType.Obj_Hall; }
        }

        public bool IsSleepyhead
        {
            // Both sleepyhead types count here; GameConsts.IsObstacle lists the same two.
            get { return objectType == ObjectType.Obst_Slepyhead || objectType == ObjectType.Obst_Slepyhead2; }
        }

        public bool IsCastle
        {
            get { return this is Castle; }
        }

        public bool IsGremlin
        {
            get { return this is Gremlin; }
        }

        #endregion
    }
}
