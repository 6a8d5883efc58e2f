/*
 * Supplies a dispatcher for marshalling work: the running application's dispatcher when one
 * exists, otherwise the calling thread's own dispatcher.
 */
using System.Windows;
using System.Windows.Threading;

namespace GARRALIA.Wpf
{
    public static class DispatcherHunter
    {
        public static Dispatcher Dispatcher
        {
            get
            {
                if(Application.Current != null && Application.Current.Dispatcher != null)
                {
                    return Application.Current.Dispatcher;
                }

                return Dispatcher.CurrentDispatcher;
            }
        }
    }
}
