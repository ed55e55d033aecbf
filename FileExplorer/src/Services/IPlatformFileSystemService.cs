/*
 * Abstracts platform file-system access: permission checks and settings, listing drives and
 * directories, thumbnails by path and mime group, and the download folder path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FileExplorer.Services
{
    public interface IPlatformFileSystemService
    {
        Task<bool> EnsurePermissionsAsync();
        Task<List<PlatformDrive>> GetDrivesAsync();
        Task OpenPermissionSettings();
        Task<List<PlatformFile>> ListFilesAsync(string path);
        Task<ImageSource> GetThumbnailAsync(string path, MimeGroup mime);
        string GetDownloadFolder();
    }
}
