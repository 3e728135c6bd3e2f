using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
    /// <summary>
    /// The level's rules: what each action costs and gives on each type of object, and the adding
    /// and destroying of map objects.
    /// </summary>
    public class GameLogicManager : wqLocalSingletonBehaviour<GameLogicManager>
    {
        #region inspector fields

        public List<ActionRule> actionRules = new List<ActionRule>();

        #endregion

        #region public

        public event Action<BaseObject> event_afterObjectCreated;
        public event Action<BaseObject> event_beforeObjectDestroyed;

        #endregion

        #region interface

        public ResourcesAmount GetResourcesAmountForAction(ActionType actType, BaseObject obj)
        {
            return new ResourcesAmount(FindRule(actType, obj).cost);
        }

        public ResourcesAmount GetReward(ActionType actType, BaseObject obj)
        {
            return new ResourcesAmount(FindRule(actType, obj).reward);
        }

        public void AddObjectToMap(BaseObject obj)
        {
            ObjectsManager.I.objects.Add(obj);
            if (event_afterObjectCreated != null)
                event_afterObjectCreated(obj);
        }

        public void DestroyMapObject(BaseObject obj)
        {
            if (event_beforeObjectDestroyed != null)
                event_beforeObjectDestroyed(obj);
            ObjectsManager.I.objects.Remove(obj);
            if (obj.IsGremlin)
                EnemyManager.I.GremlinDestroyed();
            Destroy(obj.gameObject);
        }

        #endregion

        /// <summary>
        /// With no rule for the action on that type of object, it costs and gives nothing.
        /// </summary>
        ActionRule FindRule(ActionType actType, BaseObject obj)
        {
            return actionRules.FirstOrDefault(r => r.action == actType && r.objectType == obj.ObjectType) ?? new ActionRule();
        }

        [Serializable]
        public class ActionRule
        {
            public ActionType action;
            public ObjectType objectType;
            public ResourcesAmount cost = new ResourcesAmount();
            public ResourcesAmount reward = new ResourcesAmount();
        }
    }
}
