/*
 * Holds eight counts, one per ResourceType, which the indexer reaches through one ref-returning
 * switch, so reads and writes share a single mapping. The copy constructor and the stock loops
 * over Enum.GetValues depend on that switch covering every value; the worker helpers look only at
 * the four worker fields, in workerTypes order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
    /// <summary>
    /// An amount of each resource: the stock (food, gem, stone, wood) and each type of worker.
    /// </summary>
    [Serializable]
    public class ResourcesAmount
    {
        static readonly ResourceType[] workerTypes = { ResourceType.Res_Worker, ResourceType.Res_Fireman, ResourceType.Res_Wizard, ResourceType.Res_Humorist };

        public int food, gem, stone, wood;
        public int worker, fireman, wizard, humorist;

        public ResourcesAmount()
        {
        }

        /// <summary>
        /// Copies field by field, so later changes to either object leave the other as it was; a
        /// null other throws.
        /// </summary>
        public ResourcesAmount(ResourcesAmount other)
        {
            foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
                this[type] = other[type];
        }

        public int this[ResourceType type]
        {
            get { return Field(type); }
            set { Field(type) = value; }
        }

        public bool haveWorkers
        {
            get { return workerTypes.Any(type => this[type] > 0); }
        }

        /// <summary>
        /// The worker types that this amount asks for.
        /// </summary>
        public List<ResourceType> WorkersTypes
        {
            get { return workerTypes.Where(type => this[type] > 0).ToList(); }
        }

        public bool IsEnoughWorkers(ResourcesAmount need)
        {
            // True when each worker field is at least need's, with stock fields ignored: worker 5
            // against a need of 3 passes, and zero against zero passes.
            return workerTypes.All(type => this[type] >= need[type]);
        }

        /// <summary>
        /// Zeroes the workers in place and returns this same object, so a caller that needs the
        /// original must copy it first.
        /// </summary>
        public ResourcesAmount ResetWorkers()
        {
            foreach (var type in workerTypes)
                this[type] = 0;
            return this;
        }

        ref int Field(ResourceType type)
        {
            switch (type)
            {
                case ResourceType.Res_Food: return ref food;
                case ResourceType.Res_Gem: return ref gem;
                case ResourceType.Res_Stone: return ref stone;
                case ResourceType.Res_Wood: return ref wood;
                case ResourceType.Res_Worker: return ref worker;
                case ResourceType.Res_Fireman: return ref fireman;
                case ResourceType.Res_Wizard: return ref wizard;
                case ResourceType.Res_Humorist: return ref humorist;
                // Any value outside the eight named ones, such as a cast int, throws.
                default: throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
