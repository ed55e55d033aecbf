/*
 * Gives shared code its Android access to storage. It asks for storage permission, lists mounted
 * drives and a folder's entries, makes small thumbnails for media files and opens the permission
 * settings page. Permission, drive and settings methods choose between two models with
 * UseNewFileApi, which is fixed once from the OS version: the all-files-access grant of Android 11
 * and later, or the older write-storage permission. The Xamarin.Forms dependency attribute
 * registers the class, so shared code reaches it as IPlatformFileSystemService. The file also
 * declares a non-exported Firebase messaging service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.OS.Storage;
using Android.Runtime;
using Android.Util;
using AndroidX.Core.Content;
using FileExplorer.Droid.Services;
using FileExplorer.Services;
using Xamarin.Essentials;
using XFCom;
using XFCom.XFFirebase.XFAndroid.Services;
using Environment = Android.OS.Environment;
using File = Java.IO.File;
using Object = Java.Lang.Object;
using Size = Android.Util.Size;
using Uri = Android.Net.Uri;
using ImageSource = Xamarin.Forms.ImageSource;

[assembly: Xamarin.Forms.Dependency(typeof(AndroidFileSystemService))]

namespace FileExplorer.Droid.Services
{
    public class AndroidFileSystemService : IPlatformFileSystemService
    {
        /// <summary>
        /// Target size handed to each ThumbnailUtils call below.
        /// </summary>
        static readonly Size ThumbnailSize = new Size(60, 60);
        /// <summary>
        /// Evaluated once per process. It is true from Android 11 (API 30, R) onward, where broad
        /// file access needs the all-files-access grant instead of the storage permission.
        /// </summary>
        static readonly bool UseNewFileApi = Build.VERSION.SdkInt >= BuildVersionCodes.R;
        public async Task<bool> EnsurePermissionsAsync()
        {
            if (UseNewFileApi)
            {
                // An existing all-files grant returns true without showing any request.
                if (Environment.IsExternalStorageManager)
                {
                    return true;
                }
                else
                {
                    // The returned status is ignored, and the result is re-read from
                    // IsExternalStorageManager after the request completes.
                    await Permissions.RequestAsync<StorageManagePermission>();
                    return Environment.IsExternalStorageManager;

                }
            }
            else
            {
                // Before Android 11 the write-storage permission is enough, and any status other
                // than Granted yields false.
                var status = await Permissions.RequestAsync<Permissions.StorageWrite>();
                return status == PermissionStatus.Granted;
            }
        }

        public async Task<List<PlatformDrive>> GetDrivesAsync()
        {
            return await (UseNewFileApi ? GetDrivesNewAsync() : GetDrivesOldAsync());
        }

        private async Task<List<PlatformDrive>> GetDrivesOldAsync()
        {
            var result = new List<PlatformDrive>();
            // One entry per volume where the app can keep private files, in the form
            // /storage/<volume>/Android/data/<package>/files. An entry can be null, hence the
            // null-conditional chain below.
            File[] drives = ContextCompat.GetExternalFilesDirs(XFComAndroidUtils.Activity, null);
            foreach (var drive in drives)
            {
                //identify drive root
                File driveRoot = drive?.ParentFile?.ParentFile?.ParentFile?.ParentFile;
                // Four ParentFile steps strip files, <package>, data and Android, so
                // /storage/emulated/0/Android/data/<package>/files becomes /storage/emulated/0.
                if (driveRoot == null)
                    continue;
                string path = driveRoot.AbsolutePath;
                // A path containing "emulated", checked case-insensitively through ToLower, is the
                // built-in primary storage. Every other root, such as an SD card, counts as
                // external.
                var type = path.ToLower().Contains("emulated")
                    ? FileDriveType.Primary
                    : FileDriveType.External;
                // Name is the enum name, "Primary" or "External", so two external volumes get the
                // same name.
                result.Add(new PlatformDrive()
                {
                    Name = type.ToString(), Path = path, IsFolder = true, Type = type, FreeSpace = driveRoot.FreeSpace,
                    Capacity = driveRoot.TotalSpace
                });
            }

            // The work is synchronous, and Task.FromResult only wraps the list to fit the async
            // signature.
            return await Task.FromResult(result);
        }

        private async Task<List<PlatformDrive>> GetDrivesNewAsync()
        {
            var result = new List<PlatformDrive>();
            var context = Application.Context;
            var storageManager = context.GetSystemService(Context.StorageService);
            IList<StorageVolume> volumes = ((StorageManager)storageManager).StorageVolumes;
            foreach (StorageVolume v in volumes)
            {
                // Volumes in any other state are skipped, while read-only volumes are still
                // listed.
                if (v.State == Environment.MediaMounted || v.State == Environment.MediaMountedReadOnly)
                {
                    // Directory gives the volume root directly, so no parent climbing is needed
                    // here.
                    File directory = v.Directory;
                    result.Add(new PlatformDrive()
                    {
                        Name = v.MediaStoreVolumeName, Path = directory.AbsolutePath, IsFolder = true,
                        Type = v.IsPrimary ? FileDriveType.Primary : FileDriveType.External, Capacity = directory.TotalSpace,
                        FreeSpace = directory.FreeSpace
                    });
                }
            }

            return await Task.FromResult(result);
        }

        public string GetDownloadFolder()
        {
            // Returns Android's standard name for the downloads folder, not an absolute path.
            return Environment.DirectoryDownloads;
        }

        public async Task<ImageSource> GetThumbnailAsync(string path, MimeGroup mimeGroup)
        {
            // Any exception, such as one from an unreadable file, gives null instead of
            // propagating. Mime groups other than image, video or audio also give null.
            try
            {
                Bitmap bitmap;
                switch (mimeGroup)
                {
                    case MimeGroup.Image:
                        bitmap = ThumbnailUtils.CreateImageThumbnail(new File(path), ThumbnailSize, null);
                        break;
                    case MimeGroup.Video:
                        bitmap = await ThumbnailUtils.CreateVideoThumbnailAsync(new File(path), ThumbnailSize, null);
                        break;
                    case MimeGroup.Audio:
                        bitmap = ThumbnailUtils.CreateAudioThumbnail(new File(path), ThumbnailSize, null);
                        break;
                    default: return null;
                }

                using (var stream = new MemoryStream())
                {
                    // PNG is lossless, so the quality argument 0 does not lower the output
                    // quality.
                    await bitmap.CompressAsync(Bitmap.CompressFormat.Png, 0, stream);
                    // The bytes are copied out because the stream is disposed on leaving the using
                    // block, while the ImageSource factory may run later and more than once. Each
                    // call gets a fresh MemoryStream over the same array.
                    var data = stream.ToArray();
                    return ImageSource.FromStream(() => new MemoryStream(data));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<List<PlatformFile>> ListFilesAsync(string path)
        {
            var root = new File(path);
            // Android gives null for a missing or unreadable folder; callers take the exception as denied.
            File[] files = await root.ListFilesAsync() ?? throw new Java.IO.IOException("Cannot list " + path);
            var result = new List<PlatformFile>();
            foreach (File file in files)
            {
                // Length is in bytes and LastModified is milliseconds since the Unix epoch, as
                // Java's File reports them.
                result.Add(new PlatformFile()
                {
                    Name = file.Name, Path = file.AbsolutePath, IsFolder = file.IsDirectory, Length = file.Length(),
                    LastModified = file.LastModified()
                });
            }

            return result;
        }

        public Task OpenPermissionSettings()
        {
            // On Android 11 and later this opens the all-files-access page for this app. Before
            // that it opens the app's details page.
            var intent = new Intent(UseNewFileApi
                ? "android.settings.MANAGE_APP_ALL_FILES_ACCESS_PERMISSION"
                : Android.Provider.Settings.ActionApplicationDetailsSettings);
            // Needed because the activity is started from the application context rather than from
            // an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            // The package:<name> URI points the settings screen at this app.
            var uri = Uri.FromParts("package", AppInfo.PackageName, null);
            intent.SetData(uri);
            Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Lets the Xamarin.Essentials Permissions API request the all-files-access permission, as used
    /// by EnsurePermissionsAsync.
    /// </summary>
    public class StorageManagePermission : Permissions.BasePlatformPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions =>
            new List<(string androidPermission, bool isRuntime)>
            {
                (Android.Manifest.Permission.ManageExternalStorage, true)
            }.ToArray();
    }

    /// <summary>
    /// Firebase messaging service, not exported to other apps, with all handling inherited from
    /// DefaultFcmHandler.
    /// </summary>
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FcmHandler : DefaultFcmHandler
    {
    }
}
