// Stand-in for Sharpnado TaskMonitor (not served): TaskMonitor.Create starts the task it is given and
// watches it; a fault is written to the trace instead of going unobserved.
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Sharpnado.Tasks
{
    public class TaskMonitor
    {
        public Task Task { get; }

        private TaskMonitor(Task task)
        {
            Task = task;
            task.ContinueWith(t => Trace.TraceError("TaskMonitor: {0}", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        public static TaskMonitor Create(Func<Task> taskSource)
        {
            Task task;
            try
            {
                task = taskSource();
            }
            catch (Exception ex)
            {
                task = Task.FromException(ex);
            }
            return new TaskMonitor(task);
        }

        /// <summary>
        /// The same, with the handlers of its end (given the monitor), run in a new task when inNewTask. The
        /// task is started here whatever isHot says, as by the one-argument Create.
        /// </summary>
        public static TaskMonitor Create(Func<Task> taskSource, Action<TaskMonitor> whenCompleted, Action<TaskMonitor, Exception> whenFaulted,
            Action<TaskMonitor> whenSuccessfullyCompleted, bool inNewTask, string name, bool isHot)
        {
            TaskMonitor monitor = Create(inNewTask ? () => Task.Run(taskSource) : taskSource);
            monitor.Task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                    whenFaulted?.Invoke(monitor, t.Exception.InnerException);
                else
                    whenSuccessfullyCompleted?.Invoke(monitor);
                whenCompleted?.Invoke(monitor);
            });
            return monitor;
        }
    }
}

namespace Sharpnado.TaskMonitoring { }
