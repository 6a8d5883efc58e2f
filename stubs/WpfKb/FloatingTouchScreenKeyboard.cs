// Stand-in for WpfKb, which is not served; only the members this project calls (those of Popup). A
// floating pad of keys that types into the focused text box.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace WpfKb.Controls
{
    public class FloatingTouchScreenKeyboard : Popup
    {
        public FloatingTouchScreenKeyboard()
        {
            WrapPanel keys = new WrapPanel();
            foreach (char c in "1234567890QWERTYUIOPASDFGHJKLZXCVBNM.,-_/ \b")
            {
                string text = c.ToString();
                Button key = new Button { Content = c == ' ' ? "Space" : c == '\b' ? "Back" : text, MinWidth = 48, MinHeight = 48, Focusable = false };
                key.Click += (s, e) => Type(text);
                keys.Children.Add(key);
            }
            Child = new Border { Child = keys, Background = System.Windows.SystemColors.ControlBrush };
            StaysOpen = true;
        }

        private static void Type(string text)
        {
            TextBox box = Keyboard.FocusedElement as TextBox;
            if (box == null)
                return;
            if (text == "\b" && box.SelectionLength == 0 && box.CaretIndex > 0)
                box.Select(box.CaretIndex - 1, 1);
            box.SelectedText = text == "\b" ? "" : text;
            box.CaretIndex = box.SelectionStart + box.SelectionLength;
        }
    }
}
