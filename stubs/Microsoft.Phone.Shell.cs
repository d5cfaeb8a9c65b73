// Stand-in for the phone's Microsoft.Phone.Shell (Microsoft.Phone.dll): the application service, the
// app bar, and the start tiles, kept for the process and printed as they are pinned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

#pragma warning disable 67 // The example starts the app once and never leaves it.
        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;
#pragma warning restore 67

        public PhoneApplicationService()
        {
            Current = this;
        }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    [ContentProperty("Buttons")]
    public class ApplicationBar
    {
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();
    }

    public class ApplicationBarIconButton : Stubs.ITappable
    {
        public string Text { get; set; }

        public event EventHandler Click;

        public void Tap()
        {
            System.Windows.Application.Run(() => Click?.Invoke(this, EventArgs.Empty));
        }
    }

    public class ShellTileData
    {
    }

    public class StandardTileData : ShellTileData
    {
        public Uri BackgroundImage { get; set; }

        public string Title { get; set; }
    }

    public class ShellTile
    {
        private static readonly List<ShellTile> tiles = new List<ShellTile>();

        /// <summary>
        /// Unlike the phone, whose list always starts with the app's own tile, this stub lists only
        /// the tiles that Create pinned.
        /// </summary>
        public static IEnumerable<ShellTile> ActiveTiles
        {
            get { return tiles; }
        }

        public Uri NavigationUri { get; private set; }

        /// <summary>
        /// Pins a tile; like the phone, it refuses a second tile with the same URI.
        /// </summary>
        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            if (tiles.Any(tile => tile.NavigationUri.ToString() == navigationUri.ToString()))
            {
                throw new InvalidOperationException("A tile with this URI is already pinned.");
            }
            var data = (StandardTileData)initialData;
            // Unlike the phone, which leaves the app for the start screen once a tile is pinned,
            // this stub returns and the app runs on.
            tiles.Add(new ShellTile { NavigationUri = navigationUri });
            Console.WriteLine("tile " + data.Title + " " + navigationUri + " " + data.BackgroundImage);
        }

        public void Delete()
        {
            tiles.Remove(this);
        }
    }
}
