using System.Collections.Generic;

namespace GARRALIA.Util.Threading
{
    public delegate void DedicatedThreadTask();
    public delegate void DedicatedThreadTaskWithArgs(object args);
    public delegate object DedicatedThreadTaskWithReturn();
    public delegate object DedicatedThreadTaskWithArgsAndReturn(object args);

    /// <summary>
    /// Keeps every DedicatedThread made in the process, so that a program can end them all at
    /// exit: their workers are foreground threads and would otherwise keep the process alive.
    /// </summary>
    public static class ThreadManager
    {
        static readonly List<DedicatedThread> _threads = new List<DedicatedThread>();

        public static void register(DedicatedThread thread)
        {
            lock (_threads)
                _threads.Add(thread);
        }

        /// <summary>
        /// Disposes every registered thread, waiting for a running task to finish first.
        /// </summary>
        public static void destroyThreads()
        {
            DedicatedThread[] threads;
            lock (_threads)
            {
                threads = _threads.ToArray();
                _threads.Clear();
            }
            foreach (DedicatedThread thread in threads)
                thread.Dispose();
        }
    }
}
