/*
 * Holds the project-wide isTrophiesEnabled flag, set in the inspector.
 */
namespace TimeManagerEngine
{
    public class ProjectSettings : wqGlobalSingletonBehaviour<ProjectSettings>
    {
        #region inspector fields

        public bool isTrophiesEnabled;

        #endregion
    }
}
