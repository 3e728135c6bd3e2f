/*
 * Kinds of map object; the prefixes group obstacles, objects, houses and buildings, as GameConsts
 * tests them.
 */
namespace TimeManagerEngine
{
    public enum ObjectType
    {
        Obst_Slepyhead,
        Obst_Slepyhead2,
        Obst_Stone,
        Obj_Hall,
        Obj_Waterlily,
        House_Worker,
        House_Humorist,
        Build_Sawmill,
    }
}
