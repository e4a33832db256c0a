/*
 * Defers building a value to a thread-pool task that starts on first await or on Start. The
 * wrapped Lazy creates that task once, and every caller awaits the same task.
 */
namespace RalreTia.Async
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    public sealed class AsyncLazy<T>
    {
        private readonly Lazy<Task<T>> instance;

        public AsyncLazy(Func<T> factory)
        {
            this.instance = new Lazy<Task<T>>(() => Task.Run(factory));
        }

        public AsyncLazy(Func<Task<T>> factory)
        {
            this.instance = new Lazy<Task<T>>(() => Task.Run(factory));
        }

        public TaskAwaiter<T> GetAwaiter()
        {
            return this.instance.Value.GetAwaiter();
        }

        public void Start()
        {
            _ = this.instance.Value;
        }
    }
}
