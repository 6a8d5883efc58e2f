/*
 * A container for two delegate types, one reporting completion with a success flag and one passing
 * a status text. The class itself cannot be instantiated.
 */
using System;

namespace ALRINOR.Zeno
{
    #region EventHandlers
    abstract internal class StatusIndicatorProcessEvents
    //--------------------------
    {
        #region Constructor/Destructor
        protected StatusIndicatorProcessEvents() { }
        #endregion Constructor/Destructor

        #region Event Delegates
        /// <summary>
        /// This type is distinct from ProcessStatusEvents.OnProcessCompletedEventHandler even
        /// though it has the same signature. The two cannot be assigned to each other.
        /// </summary>
        public delegate void OnProcessCompletedEventHandler(Boolean Success);
        public delegate void OnStatusMessageEventHandler(String Message);
        #endregion Event Delegates
    }
    #endregion EventHandlers
}
