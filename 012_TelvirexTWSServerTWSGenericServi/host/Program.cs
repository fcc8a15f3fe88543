using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Telvirex.TWS.Server.TWS_GenericServices.Lib;
using TWS_Logger;

namespace Telvirex.TWS.Server.TWS_GenericServices
{
    /// <summary>
    /// The generic services' start: creates the scheduled tasks and runs each at the time its parameters give
    /// (CTask.GetTime, read again at every check), until the process ends.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            CTask[] tasks = { new CClean_Record(), new CClean_CompactDatabase() };
            DateTime started = DateTime.Now;
            var lastRun = tasks.ToDictionary(task => task, task => started);
            foreach (CTask task in tasks.Where(task => task.LaunchOnStarted))
                task.Clean();
            Console.WriteLine("TWS_GenericServices: {0} scheduled", string.Join(", ", tasks.Select(task => task.GetType().Name)));
            while (true)
            {
                foreach (CTask task in tasks)
                {
                    try
                    {
                        DateTime now = DateTime.Now;
                        if (IsDue(task.GetTime(), task.IsRepeatable, lastRun[task], now))
                        {
                            lastRun[task] = now;
                            CLogger.Info(task.GetType().Name + " runs");
                            task.Clean();
                        }
                    }
                    catch (Exception e)
                    {
                        CLogger.Error(e, task.GetType().Name);
                    }
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Whether the task's time came after its last run and by now: a time of day (a day and more wraps),
        /// or for a repeatable task the time since its last run.
        /// </summary>
        internal static bool IsDue(string time, bool isRepeatable, DateTime lastRun, DateTime now)
        {
            TimeSpan span = TimeSpan.Parse(time, CultureInfo.InvariantCulture);
            DateTime at = isRepeatable ? lastRun + span : now.Date + TimeSpan.FromTicks(span.Ticks % TimeSpan.TicksPerDay);
            return at > lastRun && at <= now;
        }
    }
}
