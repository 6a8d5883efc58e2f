/*
 * Disposable message box that holds no state. Dispose follows the standard pattern: it calls
 * Dispose(true), then suppresses finalization.
 */
using System;

namespace GARRALIA.DorraNor
{
    public class MessageBox : IDisposable
    {
        #region Constructor
        public MessageBox()
        {
        }
        #endregion Constructor

        #region System.IDisposable implementation
    
        /// <summary>
        /// Subclasses override this to release resources. disposing is true when the call comes
        /// from Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    
        #endregion
    }
}
