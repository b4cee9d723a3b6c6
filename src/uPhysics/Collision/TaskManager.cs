using System;
using System.Collections.Generic;

namespace uPhysics.Collision
{
    /// <summary>
    /// Queued work of one step, run in order on the thread that calls Execute. A task queued while
    /// Execute runs waits for the next Execute.
    /// </summary>
    public static class TaskManager
    {
        static List<Action> _tasks = new List<Action>();

        public static void AddTask(Action task)
        {
            _tasks.Add(task);
        }

        public static void ThreadsafeAddTask(Action task)
        {
            lock (_tasks)
            {
                _tasks.Add(task);
            }
        }

        public static void Execute()
        {
            Action[] tasks;
            lock (_tasks)
            {
                tasks = _tasks.ToArray();
                _tasks.Clear();
            }

            foreach (Action task in tasks)
            {
                task();
            }
        }
    }
}
