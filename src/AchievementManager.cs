/*
 * Awards one-time achievements in response to game events and queues them for display. When
 * trophies are enabled in ProjectSettings, DoAwake subscribes handlers to events on Player,
 * GameLogicManager, TaskManager, BoostsManager and EnemyManager, and DoDestroy removes them. Each
 * handler funnels into EarnAchievement, which marks the slot in Player.I.achievements, appends the
 * type to showList and earnedList, re-checks the AllTrophies total and saves. Update then drains
 * showList one entry per frame into the panel whenever it is not animating, so awards raised
 * together are shown in order.
 */
using UnityEngine;
using System.Collections.Generic;





namespace TimeManagerEngine
{
    public class AchievementManager : wqLocalSingletonBehaviour<AchievementManager>
    {

        #region inspector fields

        public GameAchievementPanel         panel;

        #endregion

        #region private


        /// <summary>
        /// First-in, first-out list of awards waiting to be shown. EarnAchievement and
        /// CheckAllTrophieEarned append to it, and Update removes entries from index 0.
        /// </summary>
        private List<AchievementType> showList  =new List<AchievementType>();

        #endregion

        #region public

        /// <summary>
        /// Holds the awards granted through this component in grant order, including AllTrophies.
        /// </summary>
        [HideInInspector]
        public List<AchievementType> earnedList = new List<AchievementType>();

        #endregion




        #region overrides
        /// <summary>
        /// Subscribes only when trophies are enabled. With them disabled no handler runs, so this
        /// component never earns anything.
        /// </summary>
        public override void DoAwake()
        {
            if (ProjectSettings.I.isTrophiesEnabled)
            {
                Player.I.event_resourcesAmountChanged += Handleevent_resourcesAmountChanged;

                GameLogicManager.I.event_afterObjectCreated += Handleevent_afterObjectCreated;
                GameLogicManager.I.event_beforeObjectDestroyed += Handleevent_beforeObjectDestroyed;

                TaskManager.I.event_taskChanged += Handleevent_taskChanged;
                TaskManager.I.event_tasksCompleted += Handleevent_tasksCompleted;
                BoostsManager.I.event_boostUsed += Handleevent_boostUsed;
                EnemyManager.I.gremlinAchievement += Handleevent_gremlinWasDestroied;
            }
        }

        public override void DoDestroy()
        {
            if (ProjectSettings.I.isTrophiesEnabled)
            {
                Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;

                if (GameLogicManager.Inited)
                {
                    GameLogicManager.I.event_afterObjectCreated -= Handleevent_afterObjectCreated;
                    GameLogicManager.I.event_beforeObjectDestroyed -= Handleevent_beforeObjectDestroyed;
                }

                if (TaskManager.Inited)
                {
                    TaskManager.I.event_taskChanged -= Handleevent_taskChanged;
                    TaskManager.I.event_tasksCompleted -= Handleevent_tasksCompleted;
                }

                if (BoostsManager.Inited)
                {
                    BoostsManager.I.event_boostUsed -= Handleevent_boostUsed;
                }

                if (EnemyManager.Inited)
                {
                    EnemyManager.I.gremlinAchievement -= Handleevent_gremlinWasDestroied;
                }
            }
            base.DoDestroy();
        }
        #endregion
        /// <summary>
        /// Shows at most one queued award per frame, and only while the panel is idle, so a second
        /// award waits until the first animation ends.
        /// </summary>
        void Update()
        {
            if (showList.Count>0 && !panel.IsAnimate)
            {
                panel.Show(showList[0]);
                showList.RemoveAt(0);
            }
        }


        #region logic

        /// <summary>
        /// Awards are one-time: a slot at 0 becomes 1 and the type is queued for display, while an
        /// already earned slot changes nothing. The AllTrophies check and the save still run on
        /// every call, so a repeated event still writes the player data.
        /// </summary>
        void EarnAchievement (AchievementType type)
        {
            if (Player.I.achievements[(int)type] < 1)
            {
                Player.I.achievements[(int)type]            = 1;
                showList.Add(type);
                earnedList.Add(type);
            }
            CheckAllTrophieEarned();
            Player.I.Save();
        }

        /// <summary>
        /// Grants AllTrophies once 21 or more slots of the achievements array reach at least 1. The
        /// outer check makes this one-time, and because the AllTrophies slot is still below 1 here,
        /// it is not part of the count.
        /// </summary>
        void CheckAllTrophieEarned()
        {
            if (Player.I.achievements[(int)AchievementType.AllTrophies] < 1)
            {
                int count = 0;
                for (int i = 0; i < Player.I.achievements.Length; i++)
                {
                    if (Player.I.achievements[i] >= 1)
                        count++;
                }
                // Example: with 20 slots already earned, the call that earns one more brings count
                // to 21, so AllTrophies is set, queued and recorded in that same call.
                if(count >= 21)
                {
                    Player.I.achievements[(int)AchievementType.AllTrophies] = 1;
                    showList.Add(AchievementType.AllTrophies);
                    earnedList.Add(AchievementType.AllTrophies);
                }
            }
        }
        #endregion

        #region event handlers

        private void Handleevent_gremlinWasDestroied()
        {
            EarnAchievement(AchievementType.MusicLover);
        }

        /// <summary>
        /// Makes two independent checks on the reported totals: all four at 50 or more, and any one
        /// at 100 or more. Example: food 120, gem 50, stone 60 and wood 55 satisfy both, so
        /// EachResource50 and then AnyResource100 are tried.
        /// </summary>
        private void Handleevent_resourcesAmountChanged(ResourcesAmount obj)
        {
            if (obj.food >= 50 && obj.gem >= 50 && obj.stone >= 50 && obj.wood >= 50)
                EarnAchievement(AchievementType.EachResource50);

            if (obj.food >= 100 || obj.gem >= 100 || obj.stone >= 100 || obj.wood >= 100)
                EarnAchievement(AchievementType.AnyResource100);
        }

        /// <summary>
        /// Runs after an object is created. Worker and Humourist each need the matching house kind
        /// and the player's full count to be exactly 100 at that moment.
        /// </summary>
        private void Handleevent_afterObjectCreated(BaseObject obj)
        {
            if (GameConsts.IsProductionBuilding(obj.ObjectType))
                EarnAchievement(AchievementType.Builder);

            if (GameConsts.IsHouse(obj.ObjectType) && Player.I.WorkerFullCount==100)
                EarnAchievement(AchievementType.Worker);

            if (GameConsts.IsHumoristHouse(obj.ObjectType) && Player.I.HumoristFullCount == 100)
                EarnAchievement(AchievementType.Humourist);
        }

        /// <summary>
        /// Sinker is tried when an obstacle is about to be destroyed, before the object goes away.
        /// </summary>
        private void Handleevent_beforeObjectDestroyed(BaseObject obj)
        {
            if (GameConsts.IsObstacle(obj.ObjectType))
                EarnAchievement(AchievementType.Sinker);
        }

        /// <summary>
        /// Scans every task slot each time tasks change and acts only on slots whose collected
        /// amount has reached the required amount. The current level picks which lantern
        /// achievement or key slot applies: a met FindMagicStone task yields FirstJackLantern at
        /// level 26 and SecondJackLantern at level 28.
        /// </summary>
        private void Handleevent_taskChanged()
        {
            for (int i = 0; i < TaskManager.I.taskType.Length; i++)
            {
                if (TaskManager.I.taskAmount[i] <= TaskManager.I.taskHaveAmount[i])
                {
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindMagicStone)
                      && Player.I.CurrentLevel==26)
                        EarnAchievement(AchievementType.FirstJackLantern);
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindMagicStone)
                      && Player.I.CurrentLevel == 28)
                        EarnAchievement(AchievementType.SecondJackLantern);
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindMagicStone)
                      && Player.I.CurrentLevel == 30)
                        EarnAchievement(AchievementType.ThirdJackLantern);
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindMagicStone)
                      && Player.I.CurrentLevel == 32)
                        EarnAchievement(AchievementType.FourthJackLantern);
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindMagicStone)
                      && Player.I.CurrentLevel == 34)
                        EarnAchievement(AchievementType.FifthJackLantern);
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindMagicStone)
                      && Player.I.CurrentLevel == 36)
                        EarnAchievement(AchievementType.SixthJackLantern);
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindMagicStone)
                      && Player.I.CurrentLevel == 37)
                        EarnAchievement(AchievementType.SeventhJackLantern);

                    // Key tasks don't award directly. Each listed level sets one of seven flags in
                    // Player.I.keys and saves through PlayerProfile rather than Player.Save.
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindKey)
                      && Player.I.CurrentLevel == 38)
                    {
                        Player.I.keys[0] = 1;
                        PlayerProfile.I.Save();
                    }
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindKey)
                       && Player.I.CurrentLevel == 40)
                    {
                        Player.I.keys[1] = 1;
                        PlayerProfile.I.Save();
                    }
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindKey)
                          && Player.I.CurrentLevel == 42)
                    {
                        Player.I.keys[2] = 1;
                        PlayerProfile.I.Save();
                    }
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindKey)
                            && Player.I.CurrentLevel == 44)
                    {
                        Player.I.keys[3] = 1;
                        PlayerProfile.I.Save();
                    }
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindKey)
                           && Player.I.CurrentLevel == 46)
                    {
                        Player.I.keys[4] = 1;
                        PlayerProfile.I.Save();
                    }
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindKey)
                            && Player.I.CurrentLevel == 48)
                    {
                        Player.I.keys[5] = 1;
                        PlayerProfile.I.Save();
                    }
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindKey)
                            && Player.I.CurrentLevel == 49)
                    {
                        Player.I.keys[6] = 1;
                        PlayerProfile.I.Save();
                    }
                    // Needs a met FindKey task plus all seven flags at 1. Because the flag
                    // assignments above run first, the award comes in the same scan that sets the
                    // last flag.
                    if ((TaskManager.I.taskType[i] == (int)TaskType.FindKey)
                            && Player.I.keys[0]==1 && Player.I.keys[1] == 1 && Player.I.keys[2] == 1 && Player.I.keys[3] == 1 && Player.I.keys[4] == 1 && Player.I.keys[5] == 1 && Player.I.keys[6] == 1)
                        EarnAchievement(AchievementType.Key);
                }
            }
        }

        /// <summary>
        /// Counts levels with three or more stars to award the Expert tiers. The code indexes
        /// levelStars with CurrentLevel - 1, treating levels as numbered from 1.
        /// </summary>
        private void Handleevent_tasksCompleted()
        {
            int count = 0;

            for (int i = 0; i < Player.I.levelStars.Length; i++)
            {
                if (Player.I.levelStars[i] >= 3)
                    count++;
            }

            // Counts the current level once more when its stored stars are below 3 but
            // currStarsAmount is 3 or more. Example: 4 stored three-star levels, plus a current
            // level stored at 2 that now has 3, gives count 5 and awards Expert01.
            if (Player.I.levelStars[Player.I.CurrentLevel - 1] < 3 && Player.I.currStarsAmount >= 3)
                count++;

            if (count >= 5)
                EarnAchievement(AchievementType.Expert01);
            if (count >= 15)
                EarnAchievement(AchievementType.Expert02);
            // Expert03 needs three stars on every entry of levelStars, counting the current
            // result.
            if (count >= Player.I.levelStars.Length)
                EarnAchievement(AchievementType.Expert03);
        }

        /// <summary>
        /// Only three boost types map to achievements; None and any other value do nothing.
        /// </summary>
        private void Handleevent_boostUsed(BoostsManager.BoostType boostType)
        {
            switch (boostType)
            {
                case BoostsManager.BoostType.None:
                    break;
                case BoostsManager.BoostType.FreezeTime:
                    EarnAchievement(AchievementType.TimeMasters);
                    break;
                case BoostsManager.BoostType.MovementSpeed:
                    EarnAchievement(AchievementType.Pupil);
                    break;
                case BoostsManager.BoostType.WorkSpeed:
                    EarnAchievement(AchievementType.Boatman);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
