/*
 * Runs a file search over user-chosen drives and file categories and shows the results sorted by
 * name. LoadAsync builds the category switches, applies the initial group and subgroup, builds the
 * drive toggles and can start a search right away. SearchFiles starts a search or stops the one
 * running, and the shared searchCts field is what marks a search as running. StopSearching cancels
 * and clears that field, and it is reached when the search finishes, when it fails, when the user
 * stops it and when the page disappears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FileExplorer.Models;
using FileExplorer.Services;

using static XFCom.XFCommonUtils;

namespace FileExplorer.Pages
{
    using Viewers;
    using Common;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage, ILoadable
    {
        List<SwitchCategoryVModel> categories;

        /// <summary>
        /// Both checks are needed: StopSearching nulls the source after cancelling it, but a
        /// cancelled source that is still set must also count as not running.
        /// </summary>
        public bool IsSearching => searchCts != null && !searchCts.IsCancellationRequested;

        public bool SearchOnStart { get; set; }

        CancellationTokenSource searchCts = null;

        /// <summary>
        /// Counts thumbnail loads still in flight, so the finish handler can wait for them before
        /// it reports the file count.
        /// </summary>
        int thumbnailPending;

        public MimeGroup? InitGroup { get; set; } = MimeGroup.All;

        public MimeSubGroup? InitSubGroup { get; set; } = MimeSubGroup.None;

        public SearchPage()
        {
            InitializeComponent();
        }

        public async Task LoadAsync()
        {
            categories = SwitchCategoryVModel.Get();
            BindableLayout.SetItemsSource(CategoryFilter, categories);

            // Syncs the category switches with the "all" switch before the initial selections are
            // applied, so those selections are not overwritten.
            OnAllSwitchChanged(null, null);

            if (InitGroup != null)
            {
                // Checks the first category whose group matches; if none matches, the categories
                // stay as the "all" switch left them.
                var group = categories.FirstOrDefault(q => q.MimeGroup == InitGroup);
                if (group != null) group.Checked = true;
            }

            if (InitSubGroup != null)
            {
                var subgroup = categories.FirstOrDefault(q => q.MimeSubGroup == InitSubGroup);
                if (subgroup != null) subgroup.Checked = true;
            }

            await AddDriveToFilterAsync();

            if (SearchOnStart) SearchFiles(null, null);
        }

        void OnAllSwitchChanged(object sender, ToggledEventArgs e)
        {
            bool toggled = chkAll.IsToggled;
            foreach (var category in categories)
            {
                category.Checked = toggled;
                category.Enabled = !toggled;
            }
        }

        class StorageCheck
        {
            public PlatformDrive Drive { get; set; }
            public bool Checked { get; set; } = true;
        }

        List<StorageCheck> drives;

        void OnFilterButtonClick(object sender, EventArgs e)
        {
            pnlFilters.IsVisible = !pnlFilters.IsVisible;
        }

        async Task AddDriveToFilterAsync()
        {
            // The drive list is built only once, so later loads keep the user's drive toggles.
            if (drives != null) return;
            var platformDrives = await App.PlatformFileSystem.GetDrivesAsync();
            drives = platformDrives.Select(q => new StorageCheck { Drive = q }).ToList();

            var driveImageConverter = new Converters.DriveImageConverter();
            var driveNameConverter = new Converters.DriveNameConverter();

            lstFilterDrives.Children.Clear();
            foreach (var drive in drives)
            {
                var stack = new StackLayout { Orientation = StackOrientation.Horizontal, BindingContext = drive };
                var image = new Image { HeightRequest = 30 };
                // The binding path resolves to "Drive.Type", so the converter turns the drive type
                // into the icon.
                image.SetBinding(Image.SourceProperty, nameof(StorageCheck.Drive) + "." + nameof(drive.Drive.Type), converter: driveImageConverter);
                stack.Children.Add(image);
                var check = new SwitchPair { HorizontalOptions = LayoutOptions.FillAndExpand };
                // Two-way, so toggling writes StorageCheck.Checked, which SearchAsync reads to
                // choose paths; it starts true, so every drive is searched by default.
                check.SetBinding(SwitchPair.IsToggledProperty, nameof(StorageCheck.Checked), BindingMode.TwoWay);
                check.SetBinding(SwitchPair.TextProperty, nameof(StorageCheck.Drive) + "." + nameof(drive.Drive.Type), converter: driveNameConverter);
                stack.Children.Add(check);
                lstFilterDrives.Children.Add(stack);
            }
        }

        async void SearchFiles(object sender, EventArgs e)
        {
            try
            {
                if (IsSearching)
                {
                    StopSearching();
                }
                else
                {
                    // SearchAsync sets searchCts before its first await, so IsSearching is already
                    // true when UpdateUiState runs.
                    var search = SearchAsync();
                    // Shows the stop button while the search runs; awaiting it brings its faults to
                    // the catch below.
                    UpdateUiState();
                    await search;
                }
            }
            catch
            {
                Ui.ShowToast("searchError".Loc());
                StopSearching();
            }
            finally
            {
                UpdateUiState();
            }
        }

        void UpdateUiState()
        {
            btnSearch.Text = IsSearching ? "searchStopButton".Loc() : "searchButton".Loc();
            indSearcher.IsVisible = indSearcher.IsRunning = IsSearching;
        }

        void StopSearching(bool noUi = false)
        {
            if (!IsSearching) return;

            // Once the field is null, a later call from SearchFinished returns early at the
            // IsSearching check.
            searchCts.Cancel();
            searchCts = null;

            if (noUi) return;

            // The button stays disabled for 1.5 seconds after a stop and is re-enabled on the main
            // thread.
            btnSearch.IsEnabled = false;
            Task.Run(async () =>
            {
                await Task.Delay(1500);
                await MainThread.InvokeOnMainThreadAsync(() => btnSearch.IsEnabled = true);
            });

            UpdateUiState();
        }

        async Task SearchAsync()
        {
            // The local copy keeps this run's token even after StopSearching nulls the field or a
            // new search replaces it.
            var cts = searchCts = new CancellationTokenSource();

            thumbnailPending = 0;
            pnlFilters.IsVisible = false;

            FileSearchFilter filter = new FileSearchFilter
            {
                Extensions = GetFilterExtList(),
                IncludeHiddenFiles = chkShowHidden.IsToggled,
                Keyword = txtFileKeyword.Text,
            };

            var nameList = new List<string>();
            var files = new ObservableCollection<PlatformFile>();
            lstFiles.ItemsSource = files;

            var searcher = new FileSearcher();
            searcher.SearchFinished += async (_, e) =>
            {
                while (thumbnailPending > 0) await Task.Delay(100);

                Ui.ShowToast(files.Count > 0 ? "searchDone".Loc(files.Count.ToString()) : "searchNoFile".Loc());
                StopSearching();
            };
            searcher.OnFileFound += async (_, file) =>
            {
                thumbnailPending++;
                try
                {
                    // A failed thumbnail load is ignored, and the file is still listed.
                    file.Thumbnail = await App.PlatformFileSystem.GetThumbnailAsync(file.Path, file.Mime.Group);
                }
                catch { }
                thumbnailPending--;

                // insert name alphabetically ordered
                var name = file.Name.ToLower();
                // nameList and files are kept parallel, so the name's index is also the file's
                // index. A missing name gives the complement of its insertion point: with
                // ["a","c"], "b" gives -2, and ~(-2) = 1. A duplicate name is inserted at the
                // index of the existing one.
                int index = nameList.BinarySearch(name);
                if (index < 0) index = ~index;
                nameList.Insert(index, name);
                files.Insert(index, file);
            };

            // Only drives toggled on are searched; drives is filled by AddDriveToFilterAsync, so
            // LoadAsync must run before a search.
            var paths = drives.Where(q => q.Checked).Select(q => q.Drive.Path).ToArray();
            await searcher.SearchAsync(paths, filter, cts.Token);
        }

        HashSet<string> GetFilterExtList()
        {
            // With the "all" switch on, the full supported set is returned without looking at the
            // categories.
            if (chkAll.IsToggled) return MimeMapping.ExtAllSupported;

            var exts = new HashSet<string>();
            var groups = new HashSet<MimeGroup>();
            var subgroups = new HashSet<MimeSubGroup>();

            foreach (var category in categories)
            {
                if (category.Checked)
                {
                    // A checked category adds its group if it has one, and otherwise its subgroup.
                    if (category.MimeGroup != null)
                    {
                        groups.Add(category.MimeGroup.Value);
                    }
                    else if (category.MimeSubGroup != null)
                    {
                        subgroups.Add(category.MimeSubGroup.Value);
                    }
                }
            }

            foreach (var mimePair in MimeMapping.FileMimes)
            {
                var ext = mimePair.Key;
                var mime = mimePair.Value;
                // An extension is kept if its mime group or subgroup was selected; with nothing
                // selected, the set is empty.
                if (groups.Contains(mime.Group) || subgroups.Contains(mime.SubGroup))
                {
                    exts.Add(ext);
                }
            }

            return exts;
        }

        async void OnFileSelected(object sender, ItemTappedEventArgs e)
        {
            // Taps on anything other than a PlatformFile are ignored.
            if (!(e.Item is PlatformFile file)) return;

            await CommonMethods.CommonAttemptOpeningFileAsync(this, file);
        }

        private void ContentPage_Disappearing(object sender, EventArgs e)
        {
            // Leaving the page cancels the search without touching the button or the indicator.
            StopSearching(noUi: true);
        }
    }
}
