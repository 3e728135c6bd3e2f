/*
 * Stock resources first, then the four worker types that ResourcesAmount treats apart.
 */
namespace TimeManagerEngine
{
    public enum ResourceType
    {
        Res_Food,
        Res_Gem,
        Res_Stone,
        Res_Wood,
        Res_Worker,
        Res_Fireman,
        Res_Wizard,
        Res_Humorist,
    }
}
