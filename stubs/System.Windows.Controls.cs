// Stand-in for Silverlight's System.Windows.Controls: the controls that WlanSIM's XAML holds. A tap
// on a button raises its Click.
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    /// <summary>
    /// Unlike Silverlight's TextBlock, this one has no Text, so the XAML loader passes over a Text
    /// attribute.
    /// </summary>
    public class TextBlock : FrameworkElement
    {
    }

    public class ButtonBase : FrameworkElement, Stubs.ITappable
    {
        public event EventHandler<RoutedEventArgs> Click;

        public void Tap()
        {
            Application.Run(() => Click?.Invoke(this, new RoutedEventArgs()));
        }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
    }

    [ContentProperty("Content")]
    public class UserControl : FrameworkElement
    {
        public object Content { get; set; }

        // The phone's build generates this for each XAML class.
        protected void InitializeComponent()
        {
            Stubs.XamlLoader.Load(this);
        }
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
