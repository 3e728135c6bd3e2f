/*
 * Passes a used boost on to event_boostUsed subscribers; with none subscribed, UseBoost does
 * nothing, and no record of used boosts is kept.
 */
using System;

namespace TimeManagerEngine
{
    public class BoostsManager : wqLocalSingletonBehaviour<BoostsManager>
    {
        public enum BoostType
        {
            None,
            FreezeTime,
            MovementSpeed,
            WorkSpeed,
        }

        public event Action<BoostType> event_boostUsed;

        public void UseBoost(BoostType boostType)
        {
            if (event_boostUsed != null)
                event_boostUsed(boostType);
        }
    }
}
