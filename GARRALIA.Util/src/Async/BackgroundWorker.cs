/*
 * Declares delegate signatures for progress messages with a percentage, cancellation polling, a
 * cancelled notification, and copy progress and completion using System.ComponentModel
 * event-argument types.
 */
using System.ComponentModel;

namespace GARRALIA.Util.Async
{
    public delegate void CancelledEventHandler();
    public delegate void ProgressChangedDelegate(string message, int progressPercent);
    public delegate bool IsCancelledDelegate();
    public delegate void ProgressChangedEventHandler(ProgressChangedEventArgs e);
    public delegate void CopyProgressChangedEventHandler(ProgressChangedEventArgs e);
    public delegate void CopyCompletedEventHandler(AsyncCompletedEventArgs e);
}
