/*
 * A container for the completion-callback delegate type, which carries a success flag. The
 * abstract class with its protected constructor is never instantiated.
 */
using System;

namespace ALRINOR.Zeno
{
    #region Interface
    abstract internal class ProcessStatusEvents
    {
        #region Constructor/Destructor
        protected ProcessStatusEvents() { }
        #endregion Constructor/Destructor

        #region Delegates
        public delegate void OnProcessCompletedEventHandler(Boolean Success);
        #endregion Delegates
    }
    #endregion Interface
}
