// Stand-in for the Windows Phone toolkit's ToggleSwitch (Microsoft.Phone.Controls.Toolkit): a change of
// IsChecked raises Checked or Unchecked, and a tap flips it.
using System;
using System.Windows;

namespace Microsoft.Phone.Controls
{
    public class ToggleSwitch : FrameworkElement, Stubs.ITappable
    {
        private bool? isChecked = false;

        public event EventHandler<RoutedEventArgs> Checked;

        public event EventHandler<RoutedEventArgs> Unchecked;

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (value != isChecked)
                {
                    isChecked = value;
                    (value == true ? Checked : Unchecked)?.Invoke(this, new RoutedEventArgs());
                }
            }
        }

        public void Tap()
        {
            Application.Run(() => IsChecked = IsChecked != true);
        }
    }
}
