// Stand-in for the Extended WPF Toolkit's MessageBox, which is not served; only the members this project
// calls. It hands on to the framework's System.Windows.MessageBox.
using System.Windows;

namespace Microsoft.Windows.Controls
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText)
        {
            return System.Windows.MessageBox.Show(messageText);
        }

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button);
        }
    }
}
