using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace FileExplorer.Services
{
    public class FileSystemService
    {
        readonly IPlatformFileSystemService platform;

        public FileSystemService(IPlatformFileSystemService platform)
        {
            this.platform = platform;
        }

        public async Task<List<PlatformFile>> ListFilesAsync(string path)
        {
            var files = await platform.ListFilesAsync(path);
            // The platform lists names and sizes only; pages pick icons and viewers by Mime.
            foreach (var file in files)
            {
                file.Ext = Path.GetExtension(file.Name).ToLowerInvariant();
                file.Mime = file.IsFolder ? MimeMapping.FolderMime : MimeMapping.TryGetMime(file.Ext);
            }
            return files;
        }
    }
}
