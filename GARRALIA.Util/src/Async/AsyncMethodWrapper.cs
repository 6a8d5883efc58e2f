using System;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GARRALIA.Util.Async
{
    /// <summary>
    /// Handle for the method wrapper, used internally.
    /// </summary>
    /// <typeparam name="RESULT_TYPE">The type of the ESULT_TYPE.</typeparam>
    /// <typeparam name="ARGUMENT_TYPE">The type of the RGUMENT_TYPE.</typeparam>
    public class AsyncMethodWrapperHandle<RESULT_TYPE, ARGUMENT_TYPE>
    {
        /// <summary>
        /// Passed to the wrapped method so it can report progress and poll for cancellation. A null
        /// _asyncOp means a synchronous Invoke: updates are then dropped, the handle never reports
        /// cancelled, and UserState is Guid.Empty.
        /// </summary>
        private AsyncMethodWrapper<RESULT_TYPE, ARGUMENT_TYPE> _methodWrapper;
        private AsyncOperation _asyncOp;

        /// <summary>
        /// Internal at this point, just a hook for async method wrapper.
        /// </summary>
        public event CancelledEventHandler Cancelled;

        /// <summary>
        /// Gets the arguments.
        /// </summary>
        /// <value>The arguments.</value>
        public ARGUMENT_TYPE Arguments { get; private set; }

        internal AsyncMethodWrapperHandle(AsyncMethodWrapper<RESULT_TYPE, ARGUMENT_TYPE> wrapper, AsyncOperation asyncOp)
        {
            _methodWrapper = wrapper;
            _asyncOp = asyncOp;

            // The wrapper's event keeps a reference to each asynchronous handle until its method
            // returns.
            if (asyncOp != null)
                wrapper.CancelFired += new AsyncMethodWrapper<RESULT_TYPE, ARGUMENT_TYPE>.CancelledEventHandler(wrapper_CancelFired);
        }

        internal void wrapper_CancelFired(Guid instanceID)
        {
            // CancelFired is raised for every instance, so each handle filters for its own
            // instance ID.
            if (_asyncOp != null && instanceID.Equals(_asyncOp.UserSuppliedState))
                if (Cancelled != null)
                    Cancelled();
        }
        /// <summary>
        /// Internal?
        /// </summary>
        /// <param name="e">The <see cref="GARRALIA.Util.Async.ProgressChangedEventArgs"/> instance containing the event data.</param>
        public void FireUpdate(ProgressChangedEventArgs e)
        {
            if (_asyncOp == null) return;
            // Restamps the args with this handle's instance ID so that receivers can match updates
            // through InstanceID.
            if (e.UserState == null || (Guid)e.UserState != this.UserState)
                e = new ProgressChangedEventArgs(e.Message,e.ProgressPercentage,this.UserState);

            // No progress is posted after cancellation.
            if (IsCancelled)
                return;

            try
            {
                // Post marshals to the context captured when the operation was created. It throws
                // InvalidOperationException once the operation has completed, and that exception
                // is ignored so a late update cannot fail the method.
                _asyncOp.Post(_methodWrapper._onAsyncOperationProgressUpdated, e);
            }
            catch (InvalidOperationException) { }

        }

        /// <summary>
        /// Fires the report update from the async thread, update may not be synchronized.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="progressPercent">The progress percent.</param>
        public void FireUpdate(string message, int progressPercent)
        {
            FireUpdate(new ProgressChangedEventArgs(message, progressPercent, UserState));
        }

        /// <summary>
        /// Gets the user state as an instanceid guid
        /// </summary>
        public Guid UserState { get { return _asyncOp == null ? Guid.Empty : (Guid)_asyncOp.UserSuppliedState; } }

        /// <summary>
        /// determines if the wrapper has sent out the async call or not.
        /// </summary>
        private bool IsAsync { get { return _asyncOp != null; } }

        /// <summary>
        /// Gets a value indicating whether this instance is cancelled.
        /// </summary>
        /// <value><c>true</c> if this instance is cancelled; otherwise, <c>false</c>.</value>
        public bool IsCancelled { get { if (_asyncOp == null) return false; else return _methodWrapper.IsCancelled((Guid)_asyncOp.UserSuppliedState); } }
    }


    /// <summary>
    /// AsyncMethodWrapper - a way to get sychronous methods to execute asynchronously in an easy way.
    /// </summary>
    /// <typeparam name="RESULT_TYPE">The type of the ESULT_TYPE.</typeparam>
    /// <typeparam name="ARGUMENT_TYPE">The type of the RGUMENT_TYPE.</typeparam>
    public class AsyncMethodWrapper<RESULT_TYPE, ARGUMENT_TYPE>
    {
        #region events
        #region public events

        /// <summary>
        /// Method to use to wrap a synchronous call in an async wrapper
        /// </summary>
        /// <param name="methodWrapperHandle">The method wrapper handle.</param>
        /// <param name="args">The args.</param>
        public delegate RESULT_TYPE AsyncMethodDelegate(AsyncMethodWrapperHandle<RESULT_TYPE, ARGUMENT_TYPE> methodWrapperHandle, ARGUMENT_TYPE args);

        /// <summary>
        /// Internal use
        /// </summary>
        /// <param name="instanceID">The instance ID.</param>
        public delegate void CancelledEventHandler(Guid instanceID);

        /// <summary>
        /// Method delegate for the internal async worker.
        /// </summary>
        private delegate MethodCompleteEventArgs AsyncMethodWorker(ARGUMENT_TYPE args,AsyncOperation asyncOp);

        /// <summary>
        /// Occurs when the method completes (on main thread with synchronized context).
        /// </summary>
        public event MethodCompleteEventHandler MethodComplete;
        /// <summary>
        /// Delegate for the method complete event
        /// </summary>
        /// <param name="e">The <see cref="AsyncMethodWrapper&lt;RESULT_TYPE, ARGUMENT_TYPE&gt;.MethodCompleteEventArgs"/> instance containing the event data.</param>
        public delegate void MethodCompleteEventHandler(MethodCompleteEventArgs e);
        /// <summary>
        /// Event args for Method complete event.
        /// </summary>
        public class MethodCompleteEventArgs : AsyncCompletedEventArgs
        {
            private RESULT_TYPE _result;

            /// <summary>
            /// Result of the async method.
            /// </summary>
            public RESULT_TYPE Result { get { return _result; } }

            /// <summary>
            /// Initializes a new instance of the <see cref="MethodCompleteEventArgs"/> class.
            /// </summary>
            /// <param name="result">The result.</param>
            /// <param name="error">The error or exception if one occurred.</param>
            /// <param name="cancelled">if set to <c>true</c> is an old task was canceled, signaling completion of the async operation.</param>
            /// <param name="userState">State of the user.</param>
            public MethodCompleteEventArgs(RESULT_TYPE result, Exception error, Boolean cancelled, Object userState)
                : base(error, cancelled, userState)
            {
                _result = result;
            }

            /// <summary>
            /// gets the instanceid from the userstate - used internally.
            /// </summary>
            public Guid InstanceID
            {
                get { return (Guid)UserState; }
            }

        }

        /// <summary>
        /// Occurs when progress is updated.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Occurs when internal cancel fires, indicating that the cancellation has taken place and the async task is completing, though this may no longer be seen on the calling thread.
        /// </summary>
        internal event CancelledEventHandler CancelFired;

        #endregion

        #region event delegates

        private AsyncMethodDelegate _method;

        internal SendOrPostCallback _onAsyncOperationProgressUpdated;
        private SendOrPostCallback _onAsyncOperationComplete;

        #endregion

        #region internal fire event methods (for async thread)

        /// <summary>
        /// These callbacks run on the captured synchronization context, normally the UI thread, and
        /// not on the worker thread.
        /// </summary>
        private void OnReportProgressUpdate(object state)
        {
            OnReportProgressUpdate((ProgressChangedEventArgs)state);
        }

        private void OnReportProgressUpdate(ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(e);
        }


        private void OnReportComplete(object state)
        {
            OnReportComplete((MethodCompleteEventArgs)state);
        }
        private void OnReportComplete(MethodCompleteEventArgs e)
        {
            if (MethodComplete != null)
                MethodComplete(e);
        }

        #endregion
        #endregion

        #region members
        /// <summary>
        /// All three tables are keyed by instance ID. _userStateToLifetime holds the AsyncOperation
        /// only while the call runs and is not cancelled. _workerMethods and _asyncResults hold
        /// entries until EndInvokeAsync removes them.
        /// </summary>
        private HybridDictionary _userStateToLifetime = new HybridDictionary();
        private HybridDictionary _workerMethods = new HybridDictionary();
        private HybridDictionary _asyncResults = new HybridDictionary();
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncMethodWrapper&lt;RESULT_TYPE, ARGUMENT_TYPE&gt;"/> class.
        /// </summary>
        /// <param name="method">The synchronous method to wrap</param>
        public AsyncMethodWrapper(AsyncMethodDelegate method)
        {
            if (method == null)
                throw new ArgumentNullException("method", "method cannot be null.");

            _method = method;
            _onAsyncOperationProgressUpdated = new SendOrPostCallback(OnReportProgressUpdate);
            _onAsyncOperationComplete = new SendOrPostCallback(OnReportComplete);
           
        }
        #endregion

        #region syncronous invocation

        /// <summary>
        /// Absence from the table is what marks an instance as cancelled, so this also returns true
        /// after a normal completion or for an unknown ID.
        /// </summary>
        internal bool IsCancelled(Guid instanceID) { return _userStateToLifetime[instanceID] == null;}

        /// <summary>
        /// Invokes the method sychronously.
        /// </summary>
        /// <param name="args">The args.</param>
        /// use to invoke the method synchronously
        public RESULT_TYPE Invoke(ARGUMENT_TYPE args)
        {
            AsyncMethodWrapperHandle<RESULT_TYPE, ARGUMENT_TYPE> handle = new AsyncMethodWrapperHandle<RESULT_TYPE, ARGUMENT_TYPE>(this, null);

            // Runs on the calling thread. No ProgressChanged or MethodComplete events are raised.
            return _method(handle, args);
        }
        #endregion
        #region asynchronous invocation

        /// <summary>
        /// Use this instead of invoke to run the method on a seperate thread.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="instanceID">The instance ID.</param>
        /// <returns>Returns an interface you can use to determine when the method call is complete.</returns>
        public IAsyncResult InvokeAsync(ARGUMENT_TYPE args, Guid instanceID)
        {
            //Start an asynchronous operation
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(instanceID);
           
            lock (_userStateToLifetime.SyncRoot)
            {
                // The uniqueness check and the insert share one lock, so two concurrent calls with
                // the same ID cannot both register.
                if (_userStateToLifetime.Contains(instanceID))
                    throw new ArgumentException("Task ID parameter must be unique", "taskID");

                _userStateToLifetime[instanceID] = asyncOp;
            }

            //Create an asynchronous method delegate to allow this method to override the invoke method
            AsyncMethodWorker worker = new AsyncMethodWorker(AsyncWorker);
            //start the call via beginInvokeA
            IAsyncResult result = worker.BeginInvoke(args, asyncOp, null, null);

            //keep the delegate/wrapper and IAsynch result until we have a result.
            _workerMethods.Add(instanceID, worker);
            // These entries are freed only by EndInvokeAsync. Without that call they stay in the
            // tables for the wrapper's lifetime.
            _asyncResults.Add(instanceID, result);

            return result;
        }

        /// <summary>
        /// If you don't cancel you must call EndInvokeAsync to complete the method call, otherwise you will have a memory leak because the AsyncResult from BeginInvoke was not freed.
        /// </summary>
        /// <param name="instanceID">The instance ID.</param>
        public RESULT_TYPE EndInvokeAsync(Guid instanceID)
        {
            bool cancelled;
            return EndInvokeAsync(instanceID,out cancelled);
        }
        /// <summary>
        /// Ends the async method call.
        /// </summary>
        /// <param name="instanceID">The instance ID.</param>
        /// <param name="cancelled">if set to <c>true</c> was canceled.</param>
        /// <exception cref="System.ArgumentException">Unknown async instance ID</exception>
        /// <exception cref="GARRALIA.Util.Async.AsyncException">Anything thrown by the method will be caught and rethrown wrapped in an AsyncException</exception>
        /// use this method to get the result.
        public RESULT_TYPE EndInvokeAsync(Guid instanceID,out bool cancelled)
        {
            AsyncMethodWorker workerMethod = _workerMethods[instanceID] as AsyncMethodWorker;
            IAsyncResult result = _asyncResults[instanceID] as IAsyncResult;
            if (workerMethod == null || result == null)
            {
                // A second call for the same ID lands here, because the first call removed the
                // entries.
                throw new ArgumentException("Unknown async instance ID"); //this is thrown when this method is called more than once.
            }
            
            // Blocks until the worker returns.
            MethodCompleteEventArgs args = workerMethod.EndInvoke(result);
            _workerMethods.Remove(instanceID);
            _asyncResults.Remove(instanceID);
            // The method's own exception is kept as InnerException.
            if (args.Error != null)
                throw new AsyncException("Exception on async thread.", args.Error);

            cancelled = args.Cancelled;
            return args.Result;
        }

        /// <summary>
        /// Cancels the async method call, interrupting the async thread.
        /// </summary>
        /// <param name="instanceID">The instance ID.</param>
        /// <exception cref="System.Exception">Cancel exception thrown on async thread.</exception>
        public void Cancel(Guid instanceID)
        {
            
            // Cancellation is cooperative. Removing the entry only flips IsCancelled, and the
            // method must poll handle.IsCancelled itself. The worker thread is not interrupted.
            AsyncOperation asyncOp = _userStateToLifetime[instanceID] as AsyncOperation;
            if (asyncOp != null)
            {
                lock (_userStateToLifetime.SyncRoot)
                {
                    _userStateToLifetime.Remove(instanceID);
                }

            }
            // Raised on the caller's thread, even for an ID that is unknown or already finished.
            if(CancelFired != null)
                CancelFired(instanceID);

        }
        #endregion

        #region Internal Thread Invocation
        //internal worker method
        private MethodCompleteEventArgs AsyncWorker(ARGUMENT_TYPE args, AsyncOperation asyncOp)
        {
            try
            {
                RESULT_TYPE currentResult = default(RESULT_TYPE);
                Exception currentError = null;
                Boolean currentCancelled = false;

             
                //Invoke the synchronous call
                AsyncMethodWrapperHandle<RESULT_TYPE, ARGUMENT_TYPE> handle = null;
                try{

                    handle =
                            new AsyncMethodWrapperHandle<RESULT_TYPE, ARGUMENT_TYPE>(this, asyncOp);
                    currentResult = _method(handle, args);
                    // The call counts as cancelled only if Cancel ran before the method returned.
                    currentCancelled = IsCancelled((Guid)asyncOp.UserSuppliedState);

                }catch(Exception e){

                    currentError = e;

                }finally{

                    if (handle != null)
                        CancelFired -= handle.wrapper_CancelFired;

                }

                // The asynchronous operation is completed,  make sure that
                // no other thread can get the async operation object.
                if(!currentCancelled) { //prevent endinvoke on a separate thread from being able to cancel a task in the middle
                    lock(_userStateToLifetime.SyncRoot) {
                        _userStateToLifetime.Remove(asyncOp.UserSuppliedState);

                    }
                }

                // Create an event-args object to hold completion information. to send to the original thread
                MethodCompleteEventArgs methodCompleteArgs =
                    new MethodCompleteEventArgs(currentResult, currentError, currentCancelled, asyncOp.UserSuppliedState);

                // Send complete event
                asyncOp.PostOperationCompleted(_onAsyncOperationComplete, methodCompleteArgs);

                return methodCompleteArgs;
                
            }catch(Exception e){
                //catch exceptions and package them into event args call backs.
                MethodCompleteEventArgs methodCompleteArgs;
                // Reached only if building or posting the completion itself fails. The failure is
                // reported as the call's error.
                methodCompleteArgs = new MethodCompleteEventArgs(default(RESULT_TYPE), e, false, asyncOp.UserSuppliedState);

                try{
                    // The operation may already be completed, in which case posting again throws.
                    // The args are still returned to EndInvokeAsync.
                    asyncOp.PostOperationCompleted(_onAsyncOperationComplete, methodCompleteArgs);
                }catch{}
                return methodCompleteArgs;
            }
        }

        #endregion
    }

    
}
