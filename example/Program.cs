// The phone's part: starts WlanSIM as the phone's default task does, then does what each line of
// standard input says: "tap NAME" taps the page's element of that x:Name or the app bar button of
// that text, "tile" opens the pinned restart tile.
using System;
using System.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Stubs;

namespace Example
{
    public static class Program
    {
        public static int Main()
        {
            var app = new WlanSIM.App();
            try
            {
                app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var page = (PhoneApplicationPage)app.RootFrame.Content;
                    string name = line.StartsWith("tap ") ? line.Substring(4) : null;
                    if (line == "tile" && ShellTile.ActiveTiles.FirstOrDefault() is ShellTile tile)
                    {
                        app.RootFrame.Navigate(tile.NavigationUri);
                    }
                    else if (name != null && (page.FindName(name) ?? page.ApplicationBar.Buttons.FirstOrDefault(button => button.Text == name)) is ITappable target)
                    {
                        target.Tap();
                    }
                    else
                    {
                        Console.WriteLine("skipped, nothing to do: " + line);
                    }
                }
            }
            catch (Exception e)
            {
                // What the app left unhandled ends it, as on the phone.
                Console.WriteLine("the app ends: " + e.Message);
                return 1;
            }
            return 0;
        }
    }
}
