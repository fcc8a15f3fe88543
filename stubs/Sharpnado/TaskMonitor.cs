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
    }
}

namespace Sharpnado.TaskMonitoring { }
