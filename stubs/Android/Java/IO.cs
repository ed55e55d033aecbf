// Stand-in for Java.IO.File over this machine's file system (paths are the device folder's paths).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
        public string Name => Path.GetFileName(AbsolutePath);
        public File ParentFile => Path.GetDirectoryName(AbsolutePath) is string parent ? new File(parent) : null;
        public bool IsDirectory => Directory.Exists(AbsolutePath);

        // Free and total bytes of the file system holding this file.
        public long FreeSpace => new DriveInfo(AbsolutePath).AvailableFreeSpace;
        public long TotalSpace => new DriveInfo(AbsolutePath).TotalSize;

        public long Length() => IsDirectory || !System.IO.File.Exists(AbsolutePath) ? 0 : new FileInfo(AbsolutePath).Length;

        public long LastModified() => new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(AbsolutePath)).ToUnixTimeMilliseconds();

        // Android gives null for a missing or unreadable folder.
        public Task<File[]> ListFilesAsync() =>
            Task.Run(() => Directory.Exists(AbsolutePath) ? Directory.GetFileSystemEntries(AbsolutePath).Select(p => new File(p)).ToArray() : null);
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }
}
