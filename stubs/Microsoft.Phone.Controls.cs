// Stand-in for the phone's Microsoft.Phone.Controls (Microsoft.Phone.dll): the page and the frame that
// navigates between pages. Navigate opens the page whose XAML stands at the URI's path at once.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public ApplicationBar ApplicationBar { get; set; }
    }

    public class PhoneApplicationFrame : UIElement
    {
        private readonly Stack<object> backStack = new Stack<object>();

        public object Content { get; private set; }

        public event EventHandler<NavigationEventArgs> Navigated;

#pragma warning disable 67 // Every page that the app asks for is there.
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;
#pragma warning restore 67

        /// <summary>
        /// Unlike the phone, where navigation finishes later, this stub loads the page, sets
        /// Content and raises Navigated and OnNavigatedTo before it returns, and always returns
        /// true.
        /// </summary>
        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split('?');
            var page = (Page)Stubs.XamlLoader.Create(parts[0]);
            Console.WriteLine("navigate " + source.OriginalString);
            page.NavigationService = new NavigationService(this);
            page.NavigationContext = new NavigationContext();
            foreach (string pair in parts.Length > 1 ? parts[1].Split('&') : new string[0])
            {
                string[] nameValue = pair.Split('=');
                page.NavigationContext.QueryString[Uri.UnescapeDataString(nameValue[0])] = nameValue.Length > 1 ? Uri.UnescapeDataString(nameValue[1]) : "";
            }
            if (Content != null)
            {
                backStack.Push(Content);
            }
            Content = page;
            var e = new NavigationEventArgs();
            Application.Run(() =>
            {
                Navigated?.Invoke(this, e);
                page.OnNavigatedTo(e);
            });
            return true;
        }

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        /// <summary>
        /// Unlike the phone, going back here raises neither Navigated nor the page's OnNavigatedTo.
        /// </summary>
        public void GoBack()
        {
            if (!CanGoBack)
            {
                throw new InvalidOperationException("There is no page to go back to.");
            }
            Content = backStack.Pop();
            Console.WriteLine("back");
        }
    }
}
