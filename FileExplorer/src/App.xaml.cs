/*
 * Registers the component-library license and, on start, resolves the platform services through
 * DependencyService, keeps them in static properties for app-wide use, then builds the root page.
 */
using FileExplorer.Services;
using Syncfusion.Licensing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileExplorer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Read only by the constructor, which registers it before InitializeComponent builds any
        /// component.
        /// </summary>
        private const string SfLicenseKey = "YOUR_SYNCFUSION_LICENSE_KEY";
        public const string AdOpenAppId = "YOUR_ADMOB_APP_OPEN_AD_UNIT_ID";
        public const string AdIntersitialId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        public const string AdBannerId = null;
        /// <summary>
        /// Static and settable from anywhere; this class never reads or clears it.
        /// </summary>
        public static PlatformFile PendingOpenning { get; set; }
        public static IPlatformFileSystemService PlatformFileSystem { get; private set; }
        public static FileSystemService FileSystem { get; private set; }
        public static IUtilsService Utils { get; private set; }

        public App()
        {
            // Syncfusion requires license key to be set at app startup.
            SyncfusionLicenseProvider.RegisterLicense(SfLicenseKey);

            InitializeComponent();

            XFCom.XFCommonUtils.RegisterCommonServices(typeof(App).Assembly);
        }

        protected override void OnStart()
        {
            // Handle when your app starts
            PlatformFileSystem = DependencyService.Get<IPlatformFileSystemService>();
            // Must follow the line above, because FileSystemService is built around the resolved
            // platform service.
            FileSystem = new FileSystemService(PlatformFileSystem);
            Utils = DependencyService.Get<IUtilsService>();

            // Assigned last, so the page is created after the static services are set.
            MainPage = new MainPage();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
