/*
 * Writes a fixed set of registry values through the imported root tools library and then restarts
 * the phone, either straight away or after an OK/Cancel prompt. One boolean stored under the
 * "messageBox" key of the application's isolated storage settings decides whether the prompt
 * appears. The constructor makes sure that key exists, the two toggle handlers write it, and
 * rebootPhone reads it. A pinned secondary tile carries a "parameter" query, so launching from
 * that tile makes OnNavigatedTo call rebootPhone directly, with no registry writes on that path.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Linq;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Tasks;

using CSharp___DllImport; //import CSharp - DllImport.dll [path]CSharp - DllImport\CSharp - DllImport\bin\Release
using CSharp___DllImport.Phone;
using WP7RootToolsSDK; //import WP7RootToolsSDK-x.x.x.x.dll [path]WP7RootToolsSDK\WP7RootToolsSDK\bin\Release

namespace WlanSIM
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Application-wide key/value store shared by every handler on this page. Its indexer
        /// throws when a key is missing, so each read of "messageBox" depends on the constructor
        /// having added the key first.
        /// </summary>
        public IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
        // Constructor
        public MainPage()
        {
            // Must run before FindName below, because the named toggle switch only exists once the
            // XAML has been loaded.
            InitializeComponent();
            // First run defaults the flag to true, so the prompt is shown until the user switches
            // it off. The guard is needed because Add throws if the key is already present, which
            // would otherwise break every launch after the first.
            if (!settings.Contains("messageBox"))
            {
                settings.Add("messageBox", true);
            }
            ((ToggleSwitch)FindName("toggleSwitchAsk")).IsChecked = Convert.ToBoolean(settings["messageBox"]);
        }

        /// <summary>
        /// Pins at most one restart tile, which is detected by searching the active tiles for a
        /// navigation URI containing "tile".
        /// </summary>
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // Matches the URI created below, "/MainPage.xaml?parameter=tile". Any other active
            // tile whose URI contained "tile" would also count as already pinned.
            var tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("tile"));

            if (tile == null)
            {
                // The background image path is relative to the app package, and the title is the
                // fixed text shown on the pinned tile.
                var data = new StandardTileData
                {
                    BackgroundImage = new Uri("/Background.png", UriKind.Relative),
                    Title = "重启手机"
                };

                // Only the presence of the "parameter" query key matters to OnNavigatedTo. Its
                // value "tile" is what the duplicate check above searches for.
                ShellTile.Create(new Uri("/MainPage.xaml?parameter=tile", UriKind.Relative), data);
            }
            else
            {
                // When a matching tile already exists, the click only reports that, so no second
                // copy is created.
                MessageBox.Show("You already pinned the restart tile.");
            }
        }

        /// <summary>
        /// Opens the external browser at a fixed forum profile address. Nothing on the page
        /// changes.
        /// </summary>
        private void hyperlinkButton_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask webBrowserTask = new WebBrowserTask();
            // An absolute URI is required here because the task opens the address in the system
            // browser, not inside the app.
            webBrowserTask.Uri = new Uri("http://forum.example/member.php?u=1000000", UriKind.Absolute);
            webBrowserTask.Show();
        }

        /// <summary>
        /// Writes every registry value in order and only then asks for the reboot. The library
        /// calls run one after another with no handling here, so an exception from any one of them
        /// stops the remaining writes and the reboot.
        /// </summary>
        private void buttonRestart_Click(object sender, RoutedEventArgs e)
        {
            #region Registry tweaks
            // Each value is set right after its key is created, so the key exists before the
            // write. All the DWORD flags in this block are set to 1 except the one under the
            // CurrentUser hive.
            Registry.CreateKey(RegistryHyve.LocalMachine, @"Comm\Connectivity\WiFiSplashUX");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Comm\Connectivity\WiFiSplashUX", "EnableStaticIP", 0x01);

            // Same create-then-set pattern under the Contacts\Sim key.
            Registry.CreateKey(RegistryHyve.LocalMachine, @"Contacts\Sim");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Contacts\Sim", "EnableSIMAddressBookAndExport", 0x01);

            // Same pattern under the Contacts\Me key.
            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Contacts\Me");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Contacts\Me", "DisableCheckin", 0x01);

            // The only write to the CurrentUser hive; every other key in this method is under
            // LocalMachine. The value 0x199 is written as given.
            Registry.CreateKey(RegistryHyve.CurrentUser, @"Software\Microsoft\Zune\Account");
            Registry.SetDWordValue(RegistryHyve.CurrentUser, @"Software\Microsoft\Zune\Account", "AllowedSetupCountry", 0x199);


            // Starts a run of 23 SmartDialer language keys. Each gets Mode set to 1 and the same
            // KeyLayoutCode string, so changing the layout means editing every copy.
            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\ChineseTraditional");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\ChineseTraditional", "Mode", 0x01);
            // The KeyLayoutCode string is identical for every language below. It is written as a
            // string value, not a DWORD.
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\ChineseTraditional", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            // The key name "Turkhis" is used exactly as written, and only a key with that name is
            // affected.
            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Turkhis");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Turkhis", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Turkhis", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            // Same Mode and layout pair, repeated for each remaining language key down to Swedish.
            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\English");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\English", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\English", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Chinese");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Chinese", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Chinese", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Czech");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Czech", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Czech", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Danish");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Danish", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Danish", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Dutch");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Dutch", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Dutch", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Finnish");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Finnish", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Finnish", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\French");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\French", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\French", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            // Each language key is created before its two values are set, the same as every block
            // above and below.
            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\German");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\German", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\German", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Greek");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Greek", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Greek", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Hungarian");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Hungarian", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Hungarian", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Indonesian");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Indonesian", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Indonesian", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Italian");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Italian", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Italian", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Japanese");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Japanese", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Japanese", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Korean");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Korean", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Korean", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Malay");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Malay", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Malay", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Norwegian");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Norwegian", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Norwegian", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Polish");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Polish", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Polish", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Portuguese");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Portuguese", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Portuguese", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Russian");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Russian", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Russian", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Spanish");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Spanish", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Spanish", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");

            // Last language key; once its values are written, control moves on to the reboot.
            Registry.CreateKey(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Swedish");
            Registry.SetDWordValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Swedish", "Mode", 0x01);
            Registry.SetStringValue(RegistryHyve.LocalMachine, @"Software\Microsoft\Shell\SmartDialer\Swedish", "KeyLayoutCode", "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:");
            #endregion
            // Runs only after every write has returned, so all values are in the registry before
            // any restart. If the prompt is cancelled, the values stay written and the page stays
            // open.
            rebootPhone();
        }

        /// <summary>
        /// The ask-before-reboot setting lives in isolated storage so that rebootPhone reads the
        /// same value on later launches, including launches from the tile. It is saved at once,
        /// because a reboot ends the app before the settings would be saved on closing.
        /// </summary>
        private void toggleSwitchAsk_Checked(object sender, RoutedEventArgs e)
        {
            settings["messageBox"] = true;
            settings.Save();
        }

        /// <summary>
        /// Mirrors the Checked handler: it stores false and saves immediately, so rebootPhone
        /// restarts without asking from then on, including on tile launches.
        /// </summary>
        private void toggleSwitchAsk_Unchecked(object sender, RoutedEventArgs e)
        {
            settings["messageBox"] = false;
            settings.Save();
        }

        /// <summary>
        /// Runs on every navigation to this page, including the first launch and returns from other
        /// pages. Only navigations whose URI carries the "parameter" query take the reboot path.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            string msg;

            // Any value of "parameter" triggers the path because msg is never read. This path
            // calls rebootPhone without performing the registry writes in buttonRestart_Click.
            if(NavigationContext.QueryString.TryGetValue("parameter", out msg))
            {
                rebootPhone();
                // Reached only when no reboot happened, either because the prompt was cancelled or
                // because the shutdown call returned. Going back leaves the page instead of
                // showing it after a tile launch, where there is a page to go back to; a tile that
                // opened the app afresh leaves the page shown.
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
        }

        /// <summary>
        /// Public, and called both from the restart button and from tile launches.
        /// Convert.ToBoolean turns the boxed stored value into the flag, and the index read needs
        /// the key that the constructor guarantees.
        /// </summary>
        public void rebootPhone()
        {
            if(Convert.ToBoolean(settings["messageBox"]))
            {
                // The message box blocks until the user answers. Only OK leads to Shutdown; Cancel
                // or closing the box returns to the caller with nothing else done.
                if (MessageBox.Show("应用该设置需重启你的手机，想重启你的手机吗？  ", "重启", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    OS.Shutdown(EWX.REBOOT);
                }
            }
            else
            {
                // With the flag false there is no prompt, and Shutdown is called with the REBOOT
                // value straight away.
                OS.Shutdown(EWX.REBOOT);
            }
        }
    }
}
