/*
 * Queues player-ordered actions on objects, charges their resource cost up front and dispatches
 * workers from houses to carry them out. AddAction builds an Action, deducts its cost, marks the
 * target and attaches a checkmark. Each frame, Update sends free workers from the nearest houses,
 * and an action enters actionsInProgress when its first worker leaves. It leaves the queue once
 * enough workers of each type are sent, and leaves actionsInProgress when WorkerFinishedWork
 * removes its last worker. RemoveAction cancels only actions that no worker has been sent to.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
    public class ActionsQueueManager : wqLocalSingletonBehaviour<ActionsQueueManager>
    {
        /// <summary>
        /// Caps queued actions only; actions in progress are not counted.
        /// </summary>
        public const int MaxActionsInQueue = 10;

        #region inspector fields
       
        public GameObject prefab_checkmark;
        public GameObject prefab_circle;

        #endregion

        #region public

        /// <summary>
        /// An action that still lacks workers stays here after its first dispatch, so it can sit in
        /// both lists at once.
        /// </summary>
        public List<Action> actionsQueue=new List<Action>();
        public List<Action> actionsInProgress=new List<Action>();
        #endregion
       
        #region interface

        /// <summary>
        /// Ignored when the target already has an action in either list or when the queue holds 10,
        /// so through this path a target carries one action at a time. The cost is taken from the
        /// player immediately, not when workers arrive.
        /// </summary>
        public void AddAction(ActionType actType, BaseObject target)
        {
            if (actionsQueue.Any(a => a.target == target)
                || actionsInProgress.Any(a => a.target == target) 
                || (actionsQueue.Count >= MaxActionsInQueue))
                return;
           
            var newAction=new Action();
            newAction.cost = GameLogicManager.I.GetResourcesAmountForAction(actType, target);
            newAction.reward = GameLogicManager.I.GetReward(actType, target);
            // Hall targets give no reward and pass null to DecreaseResources instead of a map
            // object.
            if (target.IsHall)
                newAction.reward = new ResourcesAmount();
            newAction.target=target;
            newAction.action=actType;
            
            newAction.gui_checkmark=Instantiate(prefab_checkmark) as GameObject;
            newAction.gui_checkmark.transform.parent=target.transform;
            if (target.IsGremlin)
            {
                newAction.gui_checkmark.transform.localPosition = new Vector3(0, -24, 42);
            }
            else if (target.IsSleepyhead)
            {
                newAction.gui_checkmark.transform.localPosition = new Vector3(0, 70, -150);
            }
            else if (target.IsCastle)
            {
                newAction.gui_checkmark.transform.localPosition = new Vector3(0, 128, -300);
            } else
            {
                newAction.gui_checkmark.transform.localPosition = new Vector3(0, 0, -1);
            }
            

            // RemoveAction refunds the same ResetWorkers expression that is charged here.
            Player.I.DecreaseResources(new ResourcesAmount(newAction.cost).ResetWorkers(), target.IsHall? null : target as BaseMapObject);

            if (target is BaseMapObject)
                (target as BaseMapObject).currentAction_passive = actType;

            actionsQueue.Add(newAction);
        }
        /// <summary>
        /// Cancels only an action that is queued with no worker dispatched; once the action is in
        /// actionsInProgress, this call does nothing. On cancel, the cost is refunded, the
        /// checkmark is destroyed, and the target's passive action and neededWorkers are cleared.
        /// </summary>
        public void RemoveAction(ActionType actType, BaseObject target)
        {
            var action = actionsQueue.FirstOrDefault(a => a.action == actType && a.target == target);
            var action_inProgress = actionsInProgress.FirstOrDefault(a => a.action == actType && a.target == target);

            if (action != null && action_inProgress == null)
            {
                actionsQueue.Remove(action);
                Player.Instance.AddResources(new ResourcesAmount(action.cost).ResetWorkers());
                if (action.gui_checkmark != null)
                    Destroy(action.gui_checkmark);

                action.target.currentAction_passive = ActionType.Act_None;

                if (action.target is BaseMapObject)
                    (action.target as BaseMapObject).neededWorkers = 0;
            }
        }
        #endregion		
		/// <summary>
		/// Works from a snapshot of the player's resources and ends the pass when no workers
		/// remain. An action whose worker cost the snapshot can't cover is skipped, so later
		/// actions can still start.
		/// </summary>
		void Update ()
        {
            if (actionsQueue.Count == 0)
                return;

            ResourcesAmount allResources = new ResourcesAmount(Player.I.ResourcesHave);

            for (int iAct = 0; iAct < actionsQueue.Count; iAct++)
            {
                if (!allResources.haveWorkers)
                    return;

                var curAction = actionsQueue[iAct];
                
                
                if (!allResources.IsEnoughWorkers(curAction.cost))
                    continue;

                if (curAction.target is BaseMapObject)
                    (curAction.target as BaseMapObject).neededWorkers = curAction.cost.worker + curAction.cost.fireman + curAction.cost.wizard + curAction.cost.humorist;

                // pathes maps each path to a house. It is inverted to house-to-path so the houses
                // can be ordered by path length, with the shorter path placed first.
                var housesWithPathes = new Dictionary<House, PathInfo>();
                var  pathes = ObjectsManager.I.GetPathesToPerformAction(curAction.target, curAction.cost.WorkersTypes, false);
                pathes.Do(a => housesWithPathes.Add(a.Value, a.Key));

                var sortedHouses = housesWithPathes.Keys.SortBy((a, b) => (housesWithPathes[a].length < housesWithPathes[b].length)).ToList();

                foreach (var house in sortedHouses)
                {

                    // A house keeps sending workers while it has free ones and the action still
                    // lacks that house's worker type. Example: with a cost of 3 and two houses of
                    // that type with 2 free workers each, the first house sends 2 and the second
                    // sends 1.
                    while (house.haveFreeWorkers && curAction.usedWorkesCountByType[house.workerType] < curAction.cost[house.workerType])
                    {
                        if (house.workerType == ResourceType.Res_Humorist)
                            AudioManager.I.PlaySound(AudioClipId.sound_humorist_start_walk);

                        curAction.usedWorkers.Add(house.SendWorker(curAction.target, curAction.action));
                        curAction.usedWorkesCountByType[house.workerType]++;

                        if (actionsInProgress.FirstOrDefault(a => a == curAction) == null)
                        {
                            actionsInProgress.Add(curAction);
                            // create circle
                            curAction.gui_circle = Instantiate(prefab_circle) as GameObject;
                            curAction.gui_circle.transform.parent = curAction.target.transform;
                            curAction.gui_circle.transform.localPosition = new Vector3(0, 0, -0.5f);
                            // The circle is placed relative to the target, then reparented to the
                            // checkmark while keeping its world position. Castle, gremlin and
                            // sleepyhead targets then get a local offset relative to the checkmark
                            // instead.
                            curAction.gui_circle.transform.parent = curAction.gui_checkmark.transform;
                            if (curAction.target is Castle || curAction.target is Gremlin || curAction.target.ObjectType == ObjectType.Obst_Slepyhead || curAction.target.ObjectType == ObjectType.Obst_Slepyhead2)
                            {
                                curAction.gui_circle.transform.localPosition = new Vector3(0, 0, 1);
                            }

                        }
                    }

                    // When the action is fully staffed, it leaves the queue, iAct steps back so
                    // the element that shifts into this index is not skipped, and the house loop
                    // ends. Otherwise the action stays queued and gets more workers on later
                    // frames.
                    if (curAction.usedWorkesCountByType.IsEnoughWorkers(curAction.cost))
                    {
                        actionsQueue.Remove(curAction);
                        iAct--;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// When the last used worker reports back, the target is released, the action leaves
        /// actionsInProgress and any remaining checkmark is destroyed. Pairs of action and target
        /// that match nothing are ignored.
        /// </summary>
        public void WorkerFinishedWork(Unit worker, ActionType actType, BaseObject target)
        {
            var action = actionsInProgress.FirstOrDefault(a => a.action == actType && a.target == target);
            if (action == null)
                return;

            action.usedWorkers.Remove(worker);

            // all workers finished work
            if (action.usedWorkers.Count == 0)
            {
                if (target is BaseMapObject)
                    (target as BaseMapObject).currentAction_passive = ActionType.Act_None;

                actionsInProgress.Remove(action);

                if (action.gui_checkmark != null)
                    Destroy(action.gui_checkmark);
            }
        }

        /// <summary>
        /// Removes the checkmark once work starts: for map objects only when IsAllWorkersArrived is
        /// true, for other targets on the first arrival. A destroyed Unity object compares equal to
        /// null, so later calls skip the destroy.
        /// </summary>
        public void WorkerArrived(Unit worker, ActionType actType, BaseObject target)
        {
            var action = actionsInProgress.FirstOrDefault(a => a.action == actType && a.target == target);
            if (action == null)
                return;

            if (action.gui_checkmark != null)
            {
                if (target is BaseMapObject)
                {
                    if ((target as BaseMapObject).IsAllWorkersArrived)
                        Destroy(action.gui_checkmark);
                }
                else
                {
                    Destroy(action.gui_checkmark);
                }
            }
        }
        #region objects
        /// <summary>
        /// Per-action state shared by both lists. usedWorkesCountByType tallies the units sent,
        /// indexed by ResourceType, and is compared against cost.
        /// </summary>
        [System.Serializable]
        public class Action
        {
            public ResourcesAmount cost;
            public ResourcesAmount reward;
            public BaseObject target;
            public ActionType action;

            public GameObject gui_checkmark;
            public GameObject gui_circle;
            
            public List<Unit> usedWorkers=new List<Unit>();
            public ResourcesAmount usedWorkesCountByType = new ResourcesAmount();
        }
        #endregion
    }
}
