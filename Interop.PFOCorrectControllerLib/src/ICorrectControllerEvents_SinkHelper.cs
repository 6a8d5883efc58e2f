/*
 * Sink object that the event provider advises on the controller's connection point. Each instance
 * forwards callbacks to the delegate stored in it, and the provider fills only one delegate slot
 * per sink.
 */
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class ICorrectControllerEvents_SinkHelper : ICorrectControllerEvents
    {
        /// <summary>
        /// Cookie returned by Advise, which the provider needs to Unadvise this sink; it stays zero
        /// until the provider stores it.
        /// </summary>
        public int m_dwCookie;

        public ICorrectControllerEvents_OnProgressEventHandler m_OnProgressDelegate;

        public ICorrectControllerEvents_OnLogEventHandler m_OnLogDelegate;

        public void OnProgress(int a, string b, ref bool c)
        {
            // A sink without a delegate for this event ignores the call and leaves c as the caller
            // passed it.
            if (m_OnProgressDelegate != null)
            {
                // c is passed by reference, so a value the handler writes flows back to the COM
                // caller.
                m_OnProgressDelegate.Invoke(a, b, ref c);
                return;
            }
        }

        public void OnLog(DiffCorr.tgaCorrectLogDetailLevel a, string b, ref bool c)
        {
            if (m_OnLogDelegate != null)
            {
                m_OnLogDelegate.Invoke(a, b, ref c);
                return;
            }
        }

        internal ICorrectControllerEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnProgressDelegate = null;
            m_OnLogDelegate = null;
        }
    }
}
