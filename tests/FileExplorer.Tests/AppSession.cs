using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.StandIn;
using FileExplorer.Droid;

namespace FileExplorer.Tests
{
    // Launches MainActivity on a fresh stand-in device folder, as examples/Launch does, and drives its screen
    // as a user would.
    public class AppSession
    {
        public string Storage { get; }
        public string Shown { get; private set; }
        public int? ExitCode { get; private set; }

        // fill gets the primary storage folder to put files in; a file path becomes the intent's content:// data;
        // root relaunches on an earlier session's device folder.
        public AppSession(Action<string> fill = null, string intentFile = null, string root = null)
        {
            StandInDevice.Root = root ?? Path.Combine(Path.GetTempPath(), "fe-device-" + Guid.NewGuid().ToString("N"));
            StandInDevice.ExitHook = code => ExitCode = code;
            StandInDevice.Quiet = true;
            StandInDevice.ClearEvents();
            FileExplorer.Pages.SplashPage.FirstRun = true;
            Storage = StandInDevice.PrimaryStorage;
            fill?.Invoke(Storage);
            var intent = new Intent(Intent.ActionMain);
            if (intentFile != null)
            {
                intent.SetData(Android.Net.Uri.Parse("content://test" + Path.GetFullPath(intentFile)));
            }
            ActivityHost.Start(typeof(MainActivity), intent);
            Shown = Screen.Render();
            // The splash closes after a timed wait that the idle check may miss.
            for (var i = 0; i < 20 && Shown.StartsWith("== SplashPage =="); i++)
            {
                Shown = Screen.Render();
            }
        }

        public string Render() => Shown = Screen.Render();

        // Taps the numbered thing nearest before the first appearance of text on the screen.
        public string Tap(string text) => Shown = Screen.Tap(Number(text));

        public string Type(string text, string typed) => Shown = Screen.Type(Number(text), typed);

        public string Toggle(string text) => Shown = Screen.Toggle(Number(text));

        public string Back() => Shown = Screen.Back();

        public string Pull() => Shown = Screen.Pull();

        public string Wait(double seconds) => Shown = Screen.Wait(seconds);

        public string Events => string.Join("\n", StandInDevice.Events);

        // Work finishes off the main thread, so the screen is read again until the text shows on it or in the events.
        public string Until(string text)
        {
            for (var i = 0; i < 50 && !(Shown + Events).Contains(text); i++)
            {
                Wait(0.1);
            }
            return Shown;
        }

        int Number(string text)
        {
            var line = Shown.Split('\n').FirstOrDefault(l => l.Contains(text))
                ?? throw new InvalidOperationException($"'{text}' is not on the screen:\n{Shown}");
            var at = line.IndexOf(text, StringComparison.Ordinal);
            var number = Regex.Matches(line, @"\[(\d+)\]").Cast<Match>().LastOrDefault(m => m.Index <= at)
                ?? throw new InvalidOperationException($"'{text}' cannot be tapped:\n{Shown}");
            return int.Parse(number.Groups[1].Value);
        }
    }
}
