// WlanSIM's jobs, run through App and MainPage as the stand-ins join them: the user's answers go in
// on standard input, and what the phone does is read back from the lines printed.
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Stubs;
using Xunit;

// The stand-ins are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WlanSIM.Tests
{
    /// <summary>
    /// Every test gets a new App after the process-wide settings and tiles are cleared, so nothing
    /// saved or pinned by one test reaches the next.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Matched whole against the printed line, so its caption and trailing spaces must equal
        /// what the app passes to MessageBox.Show.
        /// </summary>
        private const string Question = "MessageBox [重启] 应用该设置需重启你的手机，想重启你的手机吗？  ";
        private const string Reboot = "OS.Shutdown(REBOOT): the phone reboots";
        private const string Layout = "1:2:3:4:5:6:1:4:7:*:1:4:7:*:2:5:8:2:5:8:3:6:9:#:3:6:9:1:4:7:*:2:5:8:8:3:6:9:#:3:6:9:#:";

        /// <summary>
        /// The registry lines a restart is expected to print, in order: four DWORD values, then a
        /// Mode and a KeyLayoutCode for each of the 23 languages, 50 lines in all; Assert.Equal on
        /// arrays checks the order too.
        /// </summary>
        private static readonly string[] Values = new[]
        {
            @"registry LocalMachine\Comm\Connectivity\WiFiSplashUX EnableStaticIP = 0x1",
            @"registry LocalMachine\Contacts\Sim EnableSIMAddressBookAndExport = 0x1",
            @"registry LocalMachine\Software\Microsoft\Contacts\Me DisableCheckin = 0x1",
            @"registry CurrentUser\Software\Microsoft\Zune\Account AllowedSetupCountry = 0x199"
        }.Concat(new[]
        {
            "ChineseTraditional", "Turkhis", "English", "Chinese", "Czech", "Danish", "Dutch", "Finnish", "French", "German",
            "Greek", "Hungarian", "Indonesian", "Italian", "Japanese", "Korean", "Malay", "Norwegian", "Polish", "Portuguese",
            "Russian", "Spanish", "Swedish"
        }.SelectMany(language => new[]
        {
            @"registry LocalMachine\Software\Microsoft\Shell\SmartDialer\" + language + " Mode = 0x1",
            @"registry LocalMachine\Software\Microsoft\Shell\SmartDialer\" + language + " KeyLayoutCode = \"" + Layout + "\""
        })).ToArray();

        private readonly App app;

        public JobTests()
        {
            // ApplicationSettings is one static instance for the process, so a value left by an
            // earlier test would otherwise be seen here.
            IsolatedStorageSettings.ApplicationSettings.Clear();
            // Deleted over a copy, since Delete removes from the list that ActiveTiles enumerates.
            foreach (ShellTile tile in ShellTile.ActiveTiles.ToList())
            {
                tile.Delete();
            }
            app = new App();
        }

        /// <summary>
        /// Read from the frame each time, so after a navigation it is the newest page.
        /// </summary>
        private MainPage Page
        {
            get { return (MainPage)app.RootFrame.Content; }
        }

        /// <summary>
        /// Swaps Console's output and input for the act, so the answers feed any OKCancel message
        /// box's ReadLine, and returns the printed lines with empty ones dropped.
        /// </summary>
        private static string[] Run(string answers, Action act)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new StringReader(answers));
            act();
            return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        private string[] Navigate(string uri, string answers = "")
        {
            return Run(answers, () => app.RootFrame.Navigate(new Uri(uri, UriKind.Relative)));
        }

        private string[] Tap(string name, string answers = "")
        {
            // A name the page did not record gives null from FindName, and the Tap call then
            // throws NullReferenceException.
            return Run(answers, () => ((ITappable)Page.FindName(name)).Tap());
        }

        private string[] TapPin()
        {
            // Single requires exactly one app bar button with the text pin.
            return Run("", () => Page.ApplicationBar.Buttons.Single(button => button.Text == "pin").Tap());
        }

        [Fact]
        public void StartOpensMainPageAndSeedsTheSettingOnce()
        {
            Assert.Null(app.RootVisual);
            Assert.Equal(new[] { "navigate /MainPage.xaml" }, Navigate("/MainPage.xaml"));
            Assert.IsType<MainPage>(app.RootFrame.Content);
            Assert.Same(app.RootFrame, app.RootVisual);
            // The first navigation seeds the setting as true.
            Assert.Equal(true, Page.settings["messageBox"]);

            Page.settings["messageBox"] = false;
            // A second page reads the false written above rather than a fresh true, so the seed is
            // expected only when the key is absent.
            Assert.Equal(false, new MainPage().settings["messageBox"]);
        }

        [Theory]
        [InlineData("OK", 1)]
        [InlineData("Cancel", 0)]
        public void RestartWritesEveryValueThenRebootsOnlyOnOK(string answer, int reboots)
        {
            Navigate("/MainPage.xaml");
            // With OK this is the 50 values, the question, then one reboot line, 52 in all; with
            // Cancel the reboot line is left out, 51 lines.
            string[] expected = Values.Append(Question).Concat(Enumerable.Repeat(Reboot, reboots)).ToArray();
            Assert.Equal(expected, Tap("buttonRestart", answer));
        }

        [Fact]
        public void SwitchOffRebootsWithoutAskingOnLaterLaunchesToo()
        {
            Navigate("/MainPage.xaml");
            Assert.True(((ToggleSwitch)Page.FindName("toggleSwitchAsk")).IsChecked);
            // The switch starts checked, so one tap turns it off and the restart below prints the
            // values and the reboot with no question.
            Tap("toggleSwitchAsk");
            Assert.Equal(Values.Append(Reboot), Tap("buttonRestart"));

            var later = new MainPage();
            // A page made later reads the stored false and shows the switch off.
            Assert.Equal(false, later.settings["messageBox"]);
            Assert.False(((ToggleSwitch)later.FindName("toggleSwitchAsk")).IsChecked);

            // Turned back on, it asks again.
            Tap("toggleSwitchAsk");
            // Tap acts on Page, the navigated page, not on the later one.
            Assert.Equal(true, Page.settings["messageBox"]);
        }

        [Fact]
        public void PinCreatesTheRestartTileOnce()
        {
            Navigate("/MainPage.xaml");
            // The tile's URI carries parameter=tile, the query a tile launch is tested with below.
            Assert.Equal(new[] { "tile 重启手机 /MainPage.xaml?parameter=tile /Background.png" }, TapPin());
            // The one-argument Show passes an empty caption, hence the empty brackets.
            Assert.Equal(new[] { "MessageBox [] You already pinned the restart tile." }, TapPin());
            Assert.Equal("/MainPage.xaml?parameter=tile", ShellTile.ActiveTiles.Single().NavigationUri.ToString());
        }

        [Fact]
        public void TileLaunchAsksThenRebootsAndGoesBack()
        {
            // A tile opens a fresh app, with no page to go back to: cancelled, the page stays.
            Assert.Equal(new[] { "navigate /MainPage.xaml?parameter=tile", Question }, Navigate("/MainPage.xaml?parameter=tile", "Cancel"));
            MainPage first = Page;
            string[] expected = { "navigate /MainPage.xaml?parameter=tile", Question, Reboot, "back" };
            // The first navigation pushed nothing, but this one pushes the first page onto the
            // back stack, so the GoBack after the reboot brings it back.
            Assert.Equal(expected, Navigate("/MainPage.xaml?parameter=tile", "OK"));
            Assert.Same(first, Page);
        }

        [Fact]
        public void AboutOpensTheAuthorsPage()
        {
            Navigate("/MainPage.xaml");
            // The hyperlink's click opens the browser task, whose Show prints the URI.
            Assert.Equal(new[] { "browser http://forum.example/member.php?u=1000000" }, Tap("hyperlinkButton"));
        }
    }
}
