/*
 * Holds the player's progress arrays, volumes and resource stock, and loads the arrays from the
 * profile as it wakes. ResourcesHave is worked out on each read: a copy of the stock with every
 * house's free workers added under its worker type, the houses being found through ObjectsManager
 * once it exists. AddResources and DecreaseResources change only the stock, then raise
 * event_resourcesAmountChanged with the recomputed totals, so subscribers see the workers as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
    /// <summary>
    /// The player's progress, stock of resources and volumes. Workers are not in the stock: they
    /// are counted in the scene's houses.
    /// </summary>
    public class Player : wqGlobalSingletonBehaviour<Player>
    {
        #region public

        /// <summary>
        /// One int per AchievementType, indexed by its value; on load the profile's first line
        /// replaces the array, so its length then follows the file, and keys and levelStars follow
        /// the second and third lines.
        /// </summary>
        public int[] achievements = new int[Enum.GetValues(typeof(AchievementType)).Length];
        public int[] keys = new int[7];
        public int[] levelStars = new int[49];
        /// <summary>
        /// From 1.
        /// </summary>
        public int CurrentLevel = 1;
        public int currStarsAmount;
        /// <summary>
        /// 0..100.
        /// </summary>
        public int SoundVolume = 100;

        public event Action<ResourcesAmount> event_resourcesAmountChanged;
        public event Action event_music_volume_changed;

        #endregion

        ResourcesAmount stock = new ResourcesAmount();
        /// <summary>
        /// Kept behind MusicVolume so that each set raises event_music_volume_changed, even when
        /// the value is unchanged.
        /// </summary>
        int musicVolume = 100;

        /// <summary>
        /// 0..100.
        /// </summary>
        public int MusicVolume
        {
            get { return musicVolume; }
            set
            {
                musicVolume = value;
                if (event_music_volume_changed != null)
                    event_music_volume_changed();
            }
        }

        /// <summary>
        /// The stock plus the free workers of each type in the scene's houses.
        /// </summary>
        public ResourcesAmount ResourcesHave
        {
            get
            {
                var have = new ResourcesAmount(stock);
                foreach (var house in Houses)
                    have[house.workerType] += house.workersCount - house.busyWorkers;
                return have;
            }
        }

        public int WorkerFullCount
        {
            get { return FullCount(ResourceType.Res_Worker); }
        }

        public int HumoristFullCount
        {
            get { return FullCount(ResourceType.Res_Humorist); }
        }

        /// <summary>
        /// All workers of the houses of that type, busy or not.
        /// </summary>
        int FullCount(ResourceType workerType)
        {
            return Houses.Where(h => h.workerType == workerType).Sum(h => h.workersCount);
        }

        IEnumerable<House> Houses
        {
            // Before ObjectsManager is up there are no houses, so ResourcesHave is just the stock
            // and both full counts are 0.
            get { return ObjectsManager.Inited ? ObjectsManager.I.objects.OfType<House>() : Enumerable.Empty<House>(); }
        }

        public override void DoAwake()
        {
            base.DoAwake();
            // If there is no profile file, the arrays keep their initial zeros.
            PlayerProfile.I.Load(this);
        }

        public void AddResources(ResourcesAmount amount)
        {
            ChangeStock(amount, 1);
        }

        public void DecreaseResources(ResourcesAmount amount, BaseMapObject target)
        {
            // There is no check against the stock, so a field can go below zero.
            ChangeStock(amount, -1);
        }

        public void Save()
        {
            PlayerProfile.I.Save();
        }

        void ChangeStock(ResourcesAmount amount, int sign)
        {
            // Covers all eight types, so worker fields in an amount change the stock's workers as
            // well, on top of the houses' counts.
            foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
                stock[type] += sign * amount[type];
            if (event_resourcesAmountChanged != null)
                event_resourcesAmountChanged(ResourcesHave);
        }
    }
}
