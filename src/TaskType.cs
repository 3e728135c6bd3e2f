/*
 * The kinds of level task whose progress is counted and rewarded.
 */
namespace TimeManagerEngine
{
    public enum TaskType
    {
        FindMagicStone,
        FindKey,
    }
}
