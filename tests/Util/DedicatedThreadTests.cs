/*
 * Checks DedicatedThread, which runs delegates on its own named STA thread and returns their
 * results or exceptions to the caller. The first test runs in a separate application domain and
 * then calls ThreadManager.destroyThreads to see that the worker ends and later calls are refused.
 * The second test shows that a failing task does not stop the worker from running the next one.
 */
using System;
using System.Threading;
using GARRALIA.Util.Threading;
using Xunit;

namespace GARRALIA.Tests.Util
{
    public class DedicatedThreadTests
    {
        [Fact]
        public void Task_RunsOnItsStaThread_AndThreadManagerEndsIt()
        {
            // ThreadManager ends every thread of the process: run this in a domain of its own,
            // so that the threads other parts keep (e.g. the ArcGIS licence thread) live on.
            AppDomain domain = AppDomain.CreateDomain("ThreadManager test", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // RunAndEnd is a static method, so the callback can run in the other domain
                // without a serializable target object.
                domain.DoCallBack(RunAndEnd);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        static void RunAndEnd()
        {
            var dedicated = new DedicatedThread("test worker");
            Thread worker = null;

            // The argument 21 is passed to the task and doubled there, so 42 comes back through
            // Invoke, while the task records the thread it ran on.
            object result = dedicated.Invoke(new DedicatedThreadTaskWithArgsAndReturn(args =>
            {
                worker = Thread.CurrentThread;
                return (int)args * 2;
            }), 21);

            Assert.Equal(42, result);
            Assert.Equal("test worker", worker.Name);
            Assert.Equal(ApartmentState.STA, worker.GetApartmentState());
            Assert.NotSame(Thread.CurrentThread, worker);

            ThreadManager.destroyThreads();

            Assert.False(worker.IsAlive);
            // After the threads are ended, the same DedicatedThread refuses new work with
            // ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => dedicated.Invoke(new DedicatedThreadTask(() => { })));
        }

        [Fact]
        public void TaskException_IsRethrownToCaller_AndThreadKeepsWorking()
        {
            using (var dedicated = new DedicatedThread("failing worker"))
            {
                Assert.Throws<InvalidOperationException>(() =>
                    dedicated.Invoke(new DedicatedThreadTask(() => { throw new InvalidOperationException("boom"); })));

                // The worker is still usable after the failed task and returns this result; the
                // using block disposes it afterwards.
                Assert.Equal("ok", dedicated.Invoke(new DedicatedThreadTaskWithReturn(() => "ok")));
            }
        }
    }
}
