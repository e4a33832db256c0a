/*
 * Adds timeouts and fire-and-forget handling to tasks.
 */
namespace RalreTia.Extensions
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public static partial class TaskExtensions
    {
        public static Task CompletedTask = Task.FromResult(false);

        /// <summary>
        /// Races the task against a delay. If the task wins, the delay is cancelled and the task is
        /// awaited for its result or exception. If the delay wins, TimeoutException is thrown while
        /// the original task keeps running.
        /// </summary>
        public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout)
        {
            var timeoutCancellationTokenSource = new CancellationTokenSource();

            var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));

            if (task == completedTask)
            {
                timeoutCancellationTokenSource.Cancel();

                return await task;
            }

            throw new TimeoutException(ErrorConstants.ErrorOperationTimeout);
        }

        public static async Task TimeoutAfter(this Task task, TimeSpan timeout)
        {
            // Wrapped as a Task<VoidReturn> so the generic overload can be reused.
            await Task.Run(async () =>
            {
                await task;

                return default(VoidReturn);
            }).TimeoutAfter(timeout);
        }

        /// <summary>
        /// Being async void, callers cannot await it, and failures are written to Trace instead of
        /// propagating.
        /// </summary>
        public static async void FireAndForget(this Task task)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Async invocation failed : {0} : {1}", nameof(FireAndForget), ex));
            }
        }
    }
}
