/*
 * Lists the folder on top of a shared stack of folders, with breadcrumbs for every level from the
 * drive up. Opening a folder pushes it and lists again, while back presses and breadcrumb taps pop
 * levels, so the stack's top decides what is shown. Each listing cancels the previous listing's
 * token, counts toward an interstitial ad, sorts folders before files, and then loads thumbnails
 * for media entries. The processing flag, set while listing, makes back presses do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FileExplorer.Converters;
using FileExplorer.Pages.Viewers;
using FileExplorer.Services;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static XFCom.XFCommonUtils;

namespace FileExplorer.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FolderPage : ContentPage
    {
        const int AdShowPerVisit = 10;
        /// <summary>
        /// Static, so the count carries across pages and folders; it goes back to 0 each time it
        /// reaches AdShowPerVisit.
        /// </summary>
        static int AdReturnCount;
        bool processing;
        /// <summary>
        /// The bottom entry is the drive, cast to PlatformDrive for the title when it is alone, and
        /// the top is the folder being listed.
        /// </summary>
        readonly Stack<BasicPlatformFile> folders;
        CancellationTokenSource listingCts;

        public FolderPage(Stack<BasicPlatformFile> folders)
        {
            InitializeComponent();

            this.folders = folders;
        }

        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            await ListFilesAsync();
        }

        async Task ListFilesAsync()
        {
            try
            {
                // An empty stack leaves nothing to list, for example after the catch below has
                // popped the last level.
                if (folders.Count == 0)
                {
                    Ui.ShowToast("fileAccessDenied".Loc());
                    await Navigation.PopAsync();
                    return;
                }

                refreshPull.IsRefreshing = processing = true;
                listingCts?.Cancel();
                listingCts = new CancellationTokenSource();

                // Ad setup runs while the files are queried, and it is awaited before the list is
                // shown.
                Task adTask = CheckAdAsync();

                lstFiles.ItemsSource = new object[] { };

                var listingFolder = folders.Peek();
                // Clearing the source first makes the new list rebind. Reverse puts the drive
                // first and the current folder last.
                lstBreadcrumbs.ItemsSource = new object[] { };
                lstBreadcrumbs.ItemsSource = folders.Reverse().ToList();

                List<PlatformFile> files = await App.FileSystem.ListFilesAsync(listingFolder.Path);
                // Folders come first, then names in order: [b.txt, Docs(folder), a.png] becomes
                // [Docs, a.png, b.txt].
                files.Sort((a, b) => a.IsFolder != b.IsFolder ? a.IsFolder ? -1 : 1 : a.Name.CompareTo(b.Name));
                await adTask;
                // The back button is shown only at the drive root, because deeper levels are
                // handled by OnBackButtonPressed.
                NavigationPage.SetHasBackButton(this, folders.Count == 1);
                lstFiles.ItemsSource = files;
                Title = folders.Count == 1 ? DriveNameConverter.Convert((listingFolder as PlatformDrive).Type) : Path.GetFileName(listingFolder.Path);
                lblNoFile.IsVisible = files.Count == 0;
                lstBreadcrumbs.LayoutManager.ScrollToRowIndex(folders.Count - 1, Syncfusion.ListView.XForms.ScrollToPosition.End, true);
                refreshPull.IsRefreshing = false;

                await LoadThumbnailsAsync(files, listingCts.Token);
            }
            catch (Exception)
            {
                // If listing fails, the folder is dropped and its parent is listed instead.
                Ui.ShowToast("fileAccessDenied".Loc());
                folders.Pop();
                await ListFilesAsync();
            }
            finally
            {
                refreshPull.IsRefreshing = processing = false;
            }
        }

        async Task CheckAdAsync()
        {
            // With AdShowPerVisit at 10, calls 1 to 9 return early, and the tenth resets the count
            // and shows the ad.
            AdReturnCount++;
            if (AdReturnCount < AdShowPerVisit)
                return;
            AdReturnCount = 0;

            try
            {
                var ad = XFCom.XFComAdmUtils.IntersititialAdService;
                if (ad.IsAdShowing)
                    return;

                await ad.InitAsync();
                // This call is not awaited, so the listing goes on while the ad is shown.
                ad.ShowAsync();
            }
            catch { }
        }

        async Task LoadThumbnailsAsync(List<PlatformFile> files, CancellationToken token)
        {
            var tasks = new List<Task>();
            foreach (PlatformFile file in files)
            {
                var group = file.Mime.Group;
                // Only image, video and audio entries get thumbnails, each fetched on its own
                // thread-pool task.
                if (group == MimeGroup.Image || group == MimeGroup.Video || group == MimeGroup.Audio)
                    tasks.Add(Task.Run(async () =>
                    {
                        var thumbnail = await App.PlatformFileSystem.GetThumbnailAsync(file.Path, group);
                        file.Thumbnail = thumbnail;
                        file.OnPropChanged("");
                        file.OnPropChanged(nameof(file.Thumbnail));
                    }));
            }
            if (tasks.Count > 0)
            {
                await Task.WhenAll(tasks);
                // A newer listing cancels this token, so stale results are not put back. Resetting
                // the source redraws the rows with their thumbnails.
                if (!token.IsCancellationRequested)
                {
                    lstFiles.ItemsSource = new object[] { };
                    lstFiles.ItemsSource = files;
                }
            }
        }

        async Task AttemptOpeningFileAsync(PlatformFile file)
        {
            var page = await CommonMethods.CommonAttemptOpeningFileAsync(this, file);
            // A viewer can name a folder to open after it closes, and that folder is then pushed
            // and listed.
            if (page is IMayNavigateAfterClose pageNav)
                page.Disappearing += async (_, _2) =>
                {
                    if (pageNav.ShouldNavigateTo != null)
                    {
                        folders.Push(pageNav.ShouldNavigateTo);
                        await ListFilesAsync();
                    }
                };
        }

        async Task OpenFolderAsync(BasicPlatformFile folder)
        {
            folders.Push(folder);
            await ListFilesAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true ignores the back press while a listing is running.
            if (processing)
                return true;

            folders.Pop();
            // If levels remain, the parent is listed and the page stays open.
            if (folders.Count > 0)
            {
                ListFilesAsync();
                return true;
            }
            return base.OnBackButtonPressed();
        }

        async void OnReloadContent(object sender, EventArgs e)
        {
            await ListFilesAsync();
        }

        async void OnFolderSelected(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            var folder = e.ItemData as BasicPlatformFile;
            while (folders.Pop() != folder) ;
            await OpenFolderAsync(folder);
        }

        async void OnFileSelected(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var file = e.Item as PlatformFile;
            if (file.IsFolder)
                await OpenFolderAsync(file);
            else
                await AttemptOpeningFileAsync(file);
        }
    }
}
