/*
 * Groups object types: only the sawmill is a production building, worker and humorist houses are
 * both houses, and the stone and the two sleepyhead types are obstacles.
 */
namespace TimeManagerEngine
{
    public static class GameConsts
    {
        public static bool IsProductionBuilding(ObjectType type)
        {
            return type == ObjectType.Build_Sawmill;
        }

        public static bool IsHouse(ObjectType type)
        {
            return type == ObjectType.House_Worker || IsHumoristHouse(type);
        }

        public static bool IsHumoristHouse(ObjectType type)
        {
            return type == ObjectType.House_Humorist;
        }

        public static bool IsObstacle(ObjectType type)
        {
            return type == ObjectType.Obst_Stone || type == ObjectType.Obst_Slepyhead || type == ObjectType.Obst_Slepyhead2;
        }
    }
}
