/*
 * Helpers that either await a task and report success as a bool, logging any exception at debug
 * level, or block the caller until async work finishes by awaiting it inside Task.Run and waiting
 * on that.
 */
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LormeBex.Extensions
{
    public static class TaskExtensions
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns at once without awaiting or observing the task.
        /// </summary>
        public static void RunAsync(this Task me) { }

        public static async Task<bool> RunAsyncTest(this Task me)
        {
            var success = false;
            try
            {
                await me;
                success = me.Status == TaskStatus.RanToCompletion;
            }
            catch(Exception ex)
            {
                // Faults and cancellations both end up here and give false.
                Log.Debug($"{me.Status}: Threw while running an async task. {ex.Message}");
            }
            return success;
        }

        public static void RunSync(Func<Task> func)
        {
            // The await runs on a pool thread, so it does not need the caller's synchronization
            // context while Wait blocks it.
            Task.Run(async () =>
            {
                await func();
            }).Wait();
        }

        // From https://stackoverflow.com/questions/5095183/how-would-i-run-an-async-task-c-sharp-5-0-from-a-console-application
        public static void RunSync(this Task task)
        {
            Task.Run(async () =>
            {
                await task;
            }).Wait();
        }

        public static T RunSync<T>(this Task<T> task)
        {
            // Result blocks like Wait, and a failure comes out wrapped in an AggregateException.
            return Task.Run(async () =>
            {
                return await task;
            }).Result;
        }

        // From https://github.com/StephenCleary/AsyncEx/wiki/Cancellation
        public static async Task<bool> RunAsyncTest<T>(this Task<T> me, CancellationToken cancellationToken)
        {
            var success = false;
            try
            {
                var tcs = new TaskCompletionSource<bool>();
                // Cancelling the token completes tcs, so WhenAny returns whichever finishes first:
                // me gives true, the token gives false, and me keeps running either way.
                using (cancellationToken.Register(s => ((TaskCompletionSource<bool>)s).TrySetResult(true), tcs))
                {
                    var retTask = await Task.WhenAny(me, tcs.Task);
                    success = me == retTask;
                }
            }
            catch(Exception ex)
            {
                Log.Debug($"{me.Status}: Threw while running an async task. {ex.Message}");
            }
            return success;
        }
    }
}
