/*
 * Runs caller-supplied delegates on one long-lived STA worker thread and blocks each caller until
 * its delegate has finished there. A caller takes _usageLock, clears the shared volatile slots,
 * stores its delegate and argument, signals _taskAdded and waits on _taskFinished. The worker
 * wakes, runs whichever delegate slot is set, stores the result or the thrown exception, and
 * signals back; the caller then rethrows or returns that value. Because the lock is held across
 * the whole handshake, at most one task is in flight at a time. Dispose sets _exit, wakes the
 * worker so it returns, and joins it.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace GARRALIA.Util.Threading {
    public class DedicatedThread : IDisposable {
        readonly Thread _workerThread;
        readonly AutoResetEvent _taskAdded = new AutoResetEvent(false);
        readonly AutoResetEvent _taskFinished = new AutoResetEvent(false);
        readonly object _usageLock = new object();
        volatile DedicatedThreadTask _currentTask;
        volatile DedicatedThreadTaskWithArgs _currentTaskWithArgs;
        volatile DedicatedThreadTaskWithReturn _currentTaskWithReturn;
        volatile DedicatedThreadTaskWithArgsAndReturn _currentTaskWithArgsAndReturn;
        volatile object _currentTaskArgs;
        volatile object _currentTaskResult;
        volatile Exception _currentTaskException;
        volatile bool _exit = false;
        protected bool _isDisposed = false;

        public DedicatedThread(string name) {
            // The second argument is the maximum stack size in bytes, 1048576 bytes being 1 MiB.
            _workerThread = new Thread(Worker, 1048576);
            // The apartment state has to be set before Start; the runtime rejects the change once
            // the thread is running.
            _workerThread.SetApartmentState(ApartmentState.STA);
            _workerThread.Name = name;
            _workerThread.Start();
            ThreadManager.register(this);
        }

        /// <summary>
        /// Dispose(false) only marks the object disposed; the worker is stopped only by an explicit
        /// Dispose().
        /// </summary>
        ~DedicatedThread() {
            Dispose(false);
        }

        public virtual void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (!_isDisposed) {
                if (disposing) {
                    try {
                        // Taking the lock makes shutdown wait for any Invoke already in progress
                        // before the exit flag is raised.
                        lock (_usageLock) {
                            _exit = true;
                            // Wakes the worker out of WaitOne so it can observe _exit and return
                            // from its loop.
                            _taskAdded.Set();
                            _workerThread.Join();
                        }
                    } catch (Exception ex) {
                        // A failure here is logged and not rethrown, and the object is still
                        // marked disposed below.
                        Logger.LogError("Error aborting dedicated thread.", ex);
                    }
                }

                _isDisposed = true;
            }
        }

        void Worker() {
            while (!_exit) {
                _taskAdded.WaitOne();
                // Dispose signals the same event used for new tasks, so the flag is checked again
                // after waking to tell shutdown apart from work.
                if (_exit) {
                    return;
                }

                try {
                    // ResetAll leaves at most one delegate slot non-null, so this chain simply
                    // selects the one the current Invoke overload stored.
                    if (_currentTask != null) {
                        _currentTask();
                    } else if (_currentTaskWithArgs != null) {
                        _currentTaskWithArgs(_currentTaskArgs);
                    } else if (_currentTaskWithReturn != null) {
                        _currentTaskResult = _currentTaskWithReturn();
                    } else if (_currentTaskWithArgsAndReturn != null) {
                        _currentTaskResult = _currentTaskWithArgsAndReturn(_currentTaskArgs);
                    }
                } catch (Exception ex) {
                    // The exception is stored for the waiting caller to rethrow rather than
                    // escaping and ending the worker thread.
                    _currentTaskException = ex;
                } finally {
                    // Signalling in finally releases the blocked caller whether the task returned
                    // or threw.
                    _taskFinished.Set();
                }
            }
        }

        /// <summary>
        /// Without this clearing, leftovers would win the selection in Worker: after a void Invoke,
        /// _currentTask stays set, and a following Invoke with a return value would rerun the old
        /// task and return null.
        /// </summary>
        void ResetAll() {
            _currentTask = null;
            _currentTaskArgs = null;
            _currentTaskException = null;
            _currentTaskResult = null;
            _currentTaskWithArgs = null;
            _currentTaskWithArgsAndReturn = null;
            _currentTaskWithReturn = null;
        }

        /// <summary>
        /// Must not be called from the worker thread itself, since the caller would wait on
        /// _taskFinished that only the worker sets; IsCurrentThread lets callers check this first.
        /// </summary>
        public void Invoke(DedicatedThreadTask task) {
            if (_isDisposed) {
                throw new ObjectDisposedException(this.ToString());
            }

            lock (_usageLock) {
                ResetAll();
                _currentTask = task;
                _taskAdded.Set();
                _taskFinished.WaitOne();

                // if exception occurred, rethrow it
                if (_currentTaskException != null) {
                    Logger.LogError("Exception occured on a dedicated thread.\r\nOuter stack trace:\r\n" + Environment.StackTrace, _currentTaskException);
                    // Logging happens before the throw because rethrowing the stored exception
                    // object replaces its stack trace with this caller's.
                    throw _currentTaskException;
                }
            }
        }

        public void Invoke(DedicatedThreadTaskWithArgs task, object args) {
            if (_isDisposed) {
                throw new ObjectDisposedException(this.ToString());
            }

            lock (_usageLock) {
                ResetAll();
                _currentTaskWithArgs = task;
                _currentTaskArgs = args;
                _taskAdded.Set();
                _taskFinished.WaitOne();

                // if exception occurred, rethrow it
                if (_currentTaskException != null) {
                    Logger.LogError("Exception occured on a dedicated thread.\r\nOuter stack trace:\r\n" + Environment.StackTrace, _currentTaskException);
                    throw _currentTaskException;
                }
            }
        }

        /// <summary>
        /// Returns whatever the delegate returned, including null; the stored result stays in the
        /// field until the next Invoke clears it.
        /// </summary>
        public object Invoke(DedicatedThreadTaskWithArgsAndReturn task, object args) {
            if (_isDisposed) {
                throw new ObjectDisposedException(this.ToString());
            }

            lock (_usageLock) {
                ResetAll();
                _currentTaskWithArgsAndReturn = task;
                _currentTaskArgs = args;
                _taskAdded.Set();
                _taskFinished.WaitOne();

                // if exception occurred, rethrow it
                if (_currentTaskException != null) {
                    Logger.LogError("Exception occured on a dedicated thread.\r\nOuter stack trace:\r\n" + Environment.StackTrace, _currentTaskException);
                    throw _currentTaskException;
                }

                // finally return the data
                return _currentTaskResult;
            }
        }

        public object Invoke(DedicatedThreadTaskWithReturn task) {
            if (_isDisposed) {
                throw new ObjectDisposedException(this.ToString());
            }

            lock (_usageLock) {
                ResetAll();
                _currentTaskWithReturn = task;
                _taskAdded.Set();
                _taskFinished.WaitOne();

                // if exception occurred, rethrow it
                if (_currentTaskException != null) {
                    Logger.LogError("Exception occured on a dedicated thread.\r\nOuter stack trace:\r\n" + Environment.StackTrace, _currentTaskException);
                    throw _currentTaskException;
                }

                // finally return the data
                return _currentTaskResult;
            }
        }

        /// <summary>
        /// True only when read from code running inside a delegate executed by this instance's
        /// worker.
        /// </summary>
        public bool IsCurrentThread {
            get {
                if (_isDisposed) {
                    throw new ObjectDisposedException(this.ToString());
                }

                return Thread.CurrentThread == _workerThread;
            }
        }
    }
}
