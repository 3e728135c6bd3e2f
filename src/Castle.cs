/*
 * A map object known by its class; BaseObject.IsCastle tests for it.
 */
namespace TimeManagerEngine
{
    public class Castle : BaseMapObject
    {
    }
}
