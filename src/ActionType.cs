/*
 * The actions a job can do; Act_None, being zero, is the default.
 */
namespace TimeManagerEngine
{
    public enum ActionType
    {
        Act_None,
        Act_Clear,
        Act_Repair,
    }
}
