/*
 * Drives the search feature two ways: through the app's screens, and directly through
 * FileSearcher. On screen it checks a category search, a filtered keyword search, opening a result
 * and a search that faults, all on the rendered text. Called directly, it checks the filter's
 * extension, hidden-file and keyword rules and the single finish event. The screen steps run in
 * order on one app instance, so each step starts from the state the step before it left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Android.StandIn;
using FileExplorer.Services;
using Xunit;

namespace FileExplorer.Tests
{
    public class SearchTests
    {
        [Fact]
        public void Search_CategoryStartsItThenFiltersAndKeywordNarrowItAndAResultOpens()
        {
            var app = Steps.Start(s =>
            {
                Directory.CreateDirectory(Path.Combine(s, "sub"));
                foreach (var name in new[] { "c.txt", "B.txt", "sub/a.txt", "Book.pdf", "big.png" })
                {
                    File.WriteAllText(Path.Combine(s, name), "x");
                }
            });

            var found = Steps.Tap(app, "Text (", "Found 3 files");
            // Results are expected sorted by name ignoring case, so a.txt from the subfolder comes
            // before B.txt, which comes before c.txt.
            Assert.True(found.IndexOf("| a.txt") < found.IndexOf("| B.txt") && found.IndexOf("| B.txt") < found.IndexOf("| c.txt"));
            Assert.DoesNotContain("Book.pdf", found);

            // A finished search holds the button disabled for 1.5 s.
            app.Wait(1.5);
            app.Tap("filter.png");
            Steps.ToggleRow(app, "PDF");
            // With PDF added to the types and the keyword b, only B.txt and Book.pdf match;
            // big.png contains b but its type is not selected, and a.txt and c.txt lack the
            // keyword.
            app.Type("File name contains", "b");
            found = Steps.Tap(app, "(Search)", "Found 2 files");
            Assert.True(found.IndexOf("| B.txt") < found.IndexOf("| Book.pdf"));
            Assert.DoesNotContain("big.png", found);
            Assert.DoesNotContain("c.txt", found);

            Assert.Contains("== B.txt ==", Steps.Tap(app, "| B.txt", "Characters"));

            // A search that faults, as one started before its page has loaded the drives, toasts and stops.
            StandInDevice.MainLooper.Send(() => Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new FileExplorer.Pages.SearchPage()));
            app.Render();
            app.Tap("(Search)");
            app.Until("Search failed");
            Assert.Contains("[toast] Search failed", app.Events);
            // After the failure the Search button is expected back on screen.
            Assert.Contains("(Search)", app.Render());
        }

        [Fact]
        public void SearchAsync_FiltersByExtensionHiddenAndKeywordAndFinishesOnceWhenCancelled()
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(root, ".hid"));
            foreach (var name in new[] { "Report.TXT", "report.pdf", "other.txt", ".hid/report2.txt", ".report3.txt" })
            {
                File.WriteAllText(Path.Combine(root, name), "x");
            }

            // Runs one search over root plus a path that does not exist and returns the names
            // found, plus a marker for each SearchFinished that records whether the event arrived
            // on the main thread.
            List<string> Search(bool hidden, CancellationToken token = default)
            {
                var names = new List<string>();
                var searcher = new FileSearcher();
                searcher.OnFileFound += (_, f) => names.Add(f.Name);
                searcher.SearchFinished += (_, _) => names.Add(StandInDevice.MainLooper.IsMainThread ? "finished" : "off main");
                var filter = new FileSearchFilter { Extensions = new HashSet<string> { ".txt" }, IncludeHiddenFiles = hidden, Keyword = "rEport" };
                searcher.SearchAsync(new[] { root, Path.Combine(root, "missing") }, filter, token).Wait();
                // The events are posted to the main looper; this runs after them.
                StandInDevice.MainLooper.Send(() => { });
                names.Sort(StringComparer.Ordinal);
                return names;
            }

            // Without hidden files only Report.TXT matches, which shows that the .TXT extension
            // and the rEport keyword are compared ignoring case; the dot-file and the file inside
            // .hid are skipped.
            Assert.Equal(new[] { "Report.TXT", "finished" }, Search(false));
            // Ordinal sort puts '.' before upper case before lower case, giving .report3.txt,
            // Report.TXT, finished, report2.txt.
            Assert.Equal(new[] { ".report3.txt", "Report.TXT", "finished", "report2.txt" }, Search(true));
            // A token that is already cancelled yields no files but still exactly one finish event
            // on the main thread.
            Assert.Equal(new[] { "finished" }, Search(true, new CancellationToken(true)));
        }
    }
}
