/*
 * Tracks task progress in three parallel arrays indexed by task. AddTaskProgress adds to every
 * task of the given type, raises event_taskChanged for any subscriber, then raises
 * event_tasksCompleted only if no task is below its amount. Completion is checked on each call, so
 * progress made after all tasks are done raises it again.
 */
using System;
using System.Linq;

namespace TimeManagerEngine
{
    /// <summary>
    /// The level's tasks: task i of type taskType[i] is done once taskHaveAmount[i] reaches
    /// taskAmount[i].
    /// </summary>
    public class TaskManager : wqLocalSingletonBehaviour<TaskManager>
    {
        #region inspector fields

        public int[] taskType;
        public int[] taskAmount;
        public int[] taskHaveAmount;

        #endregion

        #region public

        public event Action event_taskChanged;
        public event Action event_tasksCompleted;

        #endregion

        public void AddTaskProgress(TaskType type, int amount)
        {
            for (int i = 0; i < taskType.Length; i++)
            {
                if (taskType[i] == (int)type)
                    taskHaveAmount[i] += amount;
            }

            if (event_taskChanged != null)
                event_taskChanged();

            // Indexes taskHaveAmount by taskAmount's positions, so the arrays must be the same
            // length; amounts {1} with have {1} find nothing missing.
            if (taskAmount.Where((need, i) => taskHaveAmount[i] < need).Any())
                return;
            if (event_tasksCompleted != null)
                event_tasksCompleted();
        }
    }
}
