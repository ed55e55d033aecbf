/*
 * Tests of folder browsing: ordering, breadcrumbs, refresh by pull, the empty-folder label, and a
 * folder that vanishes while it is shown. Steps wraps AppSession actions with a wait for a given
 * text, because listings finish off the main thread. Start launches the app and waits for the home
 * page. Tap and Back act and then wait. Drive also opens primary storage. ToggleRow and Zip serve
 * switch rows and archive files.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Android.StandIn;
using Xunit;

namespace FileExplorer.Tests
{
    public class BrowseTests
    {
        [Fact]
        public void Browse_FoldersFirstBreadcrumbsRefreshEmptyLabelAndThumbnails()
        {
            var app = Steps.Start(s =>
            {
                Directory.CreateDirectory(Path.Combine(s, "Empty"));
                Directory.CreateDirectory(Path.Combine(s, "Pictures"));
                File.WriteAllBytes(Path.Combine(s, "Pictures", "p.png"), new byte[] { 137, 80, 78, 71 });
                File.WriteAllText(Path.Combine(s, "a.txt"), "x");
            });

            var root = Steps.Tap(app, "Internal storage", "a.txt");
            // Folders are listed before files, so Pictures comes first.
            Assert.True(root.IndexOf("Pictures") < root.IndexOf("a.txt"));
            // A folder with entries must not show the empty label.
            Assert.DoesNotContain("This folder is empty", root);

            // The row shows the thumbnail the device made from the picture, not the type icon.
            Assert.Contains("image (stream) | p.png", Steps.Tap(app, "Pictures", "(stream)"));
            // The breadcrumb bar shows the storage name, the root "/", and a numbered crumb for
            // the open subfolder.
            Assert.Contains("Internal storage | /  | [2] Pictures", app.Shown);
            // A file added after the listing appears only after a pull. Until waits for the
            // listing to finish.
            File.WriteAllText(Path.Combine(app.Storage, "Pictures", "new.txt"), "x");
            app.Pull();
            Assert.Contains("new.txt", app.Until("new.txt"));

            Assert.Contains("== Internal storage ==", Steps.Back(app, "a.txt"));
            Assert.Contains("This folder is empty", Steps.Tap(app, "Empty", "== Empty"));
            Steps.Tap(app, "Internal storage", "a.txt");
            // Back from the storage root returns to the home page.
            Assert.Contains("== File Explorer ==", app.Back());
        }

        [Fact]
        public void FolderPage_UnlistableFolderGoesBackToParentWithToast()
        {
            var card = "";
            var app = Steps.Start(s =>
            {
                // The test expects a folder SD1 under the device's storage folder to be offered as
                // "SD card".
                card = Path.Combine(StandInDevice.StorageDir, "SD1");
                Directory.CreateDirectory(Path.Combine(card, "Gone"));
                File.WriteAllText(Path.Combine(card, "keep.txt"), "x");
            });
            Steps.Tap(app, "SD card", "keep.txt");

            // The folder is deleted after the listing, so its row is still there but opening it
            // fails.
            Directory.Delete(Path.Combine(card, "Gone"));
            // The failed open leaves the user on the SD card page with a toast.
            Assert.Contains("== SD card ==", Steps.Tap(app, "Gone", "[toast]"));
            Assert.Contains("[toast] This folder cannot be opened", app.Events);

            // With the drive itself gone there is no parent left: the page closes.
            Directory.Delete(card, true);
            // The pull lists the card folder, which no longer exists, and the page closes back to
            // the home page.
            app.Pull();
            Assert.Contains("== File Explorer ==", app.Until("Categories"));
            Assert.DoesNotContain("[crash]", app.Events);
        }
    }

    static class Steps
    {
        /// <summary>
        /// "Categories" is the text that marks the loaded home page.
        /// </summary>
        public static AppSession Start(Action<string> fill, string intentFile = null, string shown = "Categories")
        {
            var app = new AppSession(fill, intentFile);
            app.Until(shown);
            return app;
        }

        // Starts on a filled device and lists the primary storage.
        public static AppSession Drive(Action<string> fill, string shown)
        {
            var app = Start(fill);
            Tap(app, "Internal storage", shown);
            return app;
        }

        public static string Tap(AppSession app, string text, string shown)
        {
            app.Tap(text);
            // Returns the screen as soon as the text shows, or after Until's tries run out, so the
            // caller can assert on it.
            return app.Until(shown);
        }

        // A folder page lists its files again when it shows after a viewer or a subfolder.
        public static string Back(AppSession app, string shown)
        {
            app.Back();
            return app.Until(shown);
        }

        // A switch's number follows its label, so AppSession.Toggle cannot find it by the label.
        public static string ToggleRow(AppSession app, string label)
        {
            // The row is the first line that starts with the label followed by " |".
            var line = app.Shown.Split('\n').First(l => l.StartsWith(label + " |"));
            // The first [n] on the row is the switch's number. Screen is called directly, so
            // app.Shown is stale until Render.
            Screen.Toggle(int.Parse(Regex.Match(line, @"\[(\d+)\]").Groups[1].Value));
            return app.Render();
        }

        public static void Zip(string path, params string[] nameAndText)
        {
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // The arguments come in name and text pairs; with an odd count, the last name has
                // no text at index i + 1.
                for (var i = 0; i < nameAndText.Length; i += 2)
                {
                    using (var w = new StreamWriter(zip.CreateEntry(nameAndText[i]).Open()))
                    {
                        w.Write(nameAndText[i + 1]);
                    }
                }
            }
        }
    }
}
