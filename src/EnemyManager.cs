/*
 * Raises gremlinAchievement when GameLogicManager destroys a Gremlin; with no subscriber nothing
 * happens.
 */
using System;

namespace TimeManagerEngine
{
    public class EnemyManager : wqLocalSingletonBehaviour<EnemyManager>
    {
        public event Action gremlinAchievement;

        public void GremlinDestroyed()
        {
            if (gremlinAchievement != null)
                gremlinAchievement();
        }
    }
}
