// Stand-in for Android's PackageManager: only this app is installed (no store app).
using Android.StandIn;

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        Activities = 1,
        MetaData = 128,
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public int Icon { get; set; }
    }

    public class PackageInfo : Java.Lang.Object
    {
    }

    public class PackageManager : Java.Lang.Object
    {
        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }

        /// <summary>
        /// Any package name gets this app's icon; Android throws NameNotFoundException for a
        /// package that is not installed.
        /// </summary>
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) =>
            new ApplicationInfo { Icon = Resource.AppIcon };

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            packageName == StandInDevice.PackageName ? new PackageInfo() : throw new NameNotFoundException(packageName);

        public Intent GetLaunchIntentForPackage(string packageName) =>
            packageName == StandInDevice.PackageName ? new Intent(Intent.ActionMain) { Package = packageName } : null;

        static class Resource
        {
            public const int AppIcon = 0x7f080001;
        }
    }
}
