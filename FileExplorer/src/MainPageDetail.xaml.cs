/*
 * Runs the app's home screen: the constructor queues a load that shows a splash modal, fetches and
 * activates remote config, checks storage permission (ending the process if it is refused), and
 * binds the drive list. It then prepares any file queued for opening, closes the splash, pushes
 * that file's page and binds the categories. Category counts come from a background scan of the
 * loaded drives, so drives must be set before ListCategories runs. Tapping a drive opens a folder
 * page rooted at it, and tapping a category opens a search page that has already loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FileExplorer.Models;
using FileExplorer.Pages;
using FileExplorer.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XFCom;
using XFCom.ObreRex.Views;
using XFCom.XFFirebase;

namespace FileExplorer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageDetail : ContentPage
    {
        /// <summary>
        /// Set once the user is sent into the permission flow. While it is set,
        /// EnsurePermissionAsync returns false at once and LoadAsync skips the permission check and
        /// drive loading.
        /// </summary>
        bool isWaitingForPermission = false;
        /// <summary>
        /// Holds the exception from the last failed drive listing and is cleared at the start of
        /// each InitHomePageAsync.
        /// </summary>
        Exception listingExc;

        List<PlatformDrive> drives;

        public static PlatformFile OpeningFile { get; set; }

        public MainPageDetail()
        {
            InitializeComponent();
            // The load is not awaited, so the constructor returns before any loading step has
            // finished.
            _ = MainThread.InvokeOnMainThreadAsync(LoadAsync);
        }

        async Task LoadAsync()
        {
            var loading = new SplashPage();
            await Navigation.PushModalAsync(loading);

            await FetchRemoteConfigAsync();

            if (!isWaitingForPermission)
            {
                if (!await EnsurePermissionAsync())
                {
                    System.Environment.Exit(0);
                }

                await InitHomePageAsync();
            }

            // The pending file's page is built while the splash is still up, but it is pushed only
            // after the splash closes.
            var pendingPage = await CheckPendingFileAsync();
            await loading.WaitAdAndClose();
            if (pendingPage != null)
            {
                await Navigation.PushModalAsync(pendingPage);
            }

            ListCategories();
        }

        void ListCategories()
        {
            var categories = CategoryVModel.Get();
            CategoryList.ItemsSource = categories;

            // Counting runs off the UI thread. Categories with no MimeGroup read the subgroup map,
            // and the others read the group map. A key that is absent from its map gives a count
            // of 0.
            _ = Task.Run(() =>
            {
                var (group, subGroup) = FileSearcher.CountFiles(drives.Select(q => q.Path));

                foreach (var cat in categories)
                {
                    if (!cat.MimeGroup.HasValue)
                        cat.Count = subGroup.GetValueOrDefault(cat.MimeSubGroup.Value, 0);
                    else
                        cat.Count = group.GetValueOrDefault(cat.MimeGroup.Value, 0);
                }
            });
        }

        async Task<ContentPage> CheckPendingFileAsync()
        {
            var file = App.PendingOpenning;
            // The queue is cleared before the file is opened, so the same file is handled only
            // once.
            App.PendingOpenning = null;
            if (file == null) return null;

            return await CommonMethods.CommonAttemptOpeningFileAsync(this, file, false);
        }

        async Task FetchRemoteConfigAsync()
        {
            var rcService = XFComFirebaseUtils.Config;
            await rcService.FetchSettingsAsync();
            rcService.ActivateFetch();
        }

        async Task<bool> EnsurePermissionAsync()
        {
            if (isWaitingForPermission) return false;

            if (await App.PlatformFileSystem.EnsurePermissionsAsync()) return true;

            isWaitingForPermission = true;

            var goSettingPermission = await DisplayAlert("permissionDenied".Loc(),
                                                         "permissionStorageEdu".Loc(),
                                                         "permissionGo".Loc(),
                                                         "permissionExit".Loc());
            if (goSettingPermission)
            {
                await App.PlatformFileSystem.OpenPermissionSettings();
                await DisplayAlert("permissionWaiting".Loc(),
                                   "permissionWaitingText".Loc(),
                                   "ok".Loc());

                // After the user returns from settings, permission is checked one more time and
                // that result is final.
                return await App.PlatformFileSystem.EnsurePermissionsAsync();
            }
            else return false;
        }

        async Task InitHomePageAsync()
        {
            listingExc = null;

            try
            {
                drives = await App.PlatformFileSystem.GetDrivesAsync();
            }
            catch (Exception e)
            {
                listingExc = e;
                // On failure an empty list is bound instead, so the list view and ListCategories
                // still get a non-null drive collection.
                drives = new List<PlatformDrive>();
            }

            lstList.ItemsSource = drives;
        }

        void OnDriveSelected(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as PlatformDrive;

            // The folder page works from a navigation stack, and the tapped drive sits at its
            // bottom as the root.
            var stack = new Stack<BasicPlatformFile>();
            stack.Push(item);
            var folderPage = new FolderPage(stack);
            Navigation.PushAsync(folderPage);
        }

        protected override bool OnBackButtonPressed()
        {
            SplashPage.FirstRun = true;
            return base.OnBackButtonPressed();
        }

        async void RequestKaomoji(object sender, EventArgs e)
        {
            var dailyPage = new DefaultObreRexPage();
            await Navigation.PushModalAsync(dailyPage);
        }

        async void CategorySelected(object sender, EventArgs e)
        {
            var category = (sender as ContentView)?.BindingContext as CategoryVModel;
            if (category == null) return;

            // Only categories other than All search as soon as the page opens. LoadAsync is
            // awaited before the push, so the page is ready when it appears.
            var searchpage = new SearchPage
            {
                InitGroup = category.MimeGroup,
                InitSubGroup = category.MimeSubGroup,
                SearchOnStart = category.MimeGroup != MimeGroup.All
            };
            await searchpage.LoadAsync();

            await Navigation.PushAsync(searchpage);
        }
    }
}
