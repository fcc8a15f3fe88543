/*
 * Runs queued actions one at a time on whichever thread calls Run, so work queued from other
 * threads executes on that single thread. Invoke queues an action and blocks the caller until the
 * action has run.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Concurrent;

namespace QuabeRex
{
    public class Dispatcher
    {
        AutoResetEvent onInvokeAction = new AutoResetEvent(false);

        TaskCompletionSource<bool> tcs;
        readonly ConcurrentQueue<Action> actionQueue = new ConcurrentQueue<Action>();
        readonly SemaphoreSlim semaphore = new SemaphoreSlim(0);

        static readonly object lockObject = new object();

        public Dispatcher()
        {
        }

        /// <summary>
        /// Each Release in Invoke lets exactly one Wait through, matching one queued action.
        /// Cancelling the token makes Wait throw OperationCanceledException out of Run.
        /// </summary>
        public void Run(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                semaphore.Wait(cancellationToken);

                if (actionQueue.TryDequeue(out var action))
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Although marked async, it blocks on done until the dispatcher thread has run the action,
        /// then rethrows any captured exception through the awaited task. It must not be called
        /// from the thread inside Run, because that thread would then wait for itself.
        /// </summary>
        public async Task Invoke(Action action)
        {
            SoftphoneManager.writer.write(string.Format("SoftphoneManager::Invoke: {0}", action.Method.Name));

            var tcs = new TaskCompletionSource<bool>();

            var done = new ManualResetEventSlim(false);
            Exception error = null;

            var actionWrapper = new Action(() =>
            {
                try
                {
                    action?.Invoke();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    done.Set();
                }
            });

            // The action is enqueued before Release, so the loop that Release wakes always finds
            // it in the queue.
            actionQueue.Enqueue(actionWrapper);
            semaphore.Release();

            done.Wait();
            done.Dispose();

            if (error != null)
                tcs.SetException(error);
            else
                tcs.SetResult(true);

            await tcs.Task;
        }
    }
}
