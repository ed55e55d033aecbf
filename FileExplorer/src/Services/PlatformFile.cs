using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace FileExplorer.Services
{
    public class BasicPlatformFile : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public string Path { get; set; }
        public bool IsFolder { get; set; }
        public long Length { get; set; }
        // Milliseconds since the Unix epoch, as Java's File.lastModified gives it.
        public long LastModified { get; set; }
        // With the dot, lower-case, e.g. ".pdf".
        public string Ext { get; set; }
        public MimeType Mime { get; set; }
        // ArchiveViewer serializes file lists; an image source cannot be serialized.
        [JsonIgnore]
        public ImageSource Thumbnail { get; set; }

        public void OnPropChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class PlatformFile : BasicPlatformFile
    {
        // Set for files that are not plain paths, e.g. a content URI handed over by another app.
        [JsonIgnore]
        public Func<Stream> CustomOpen { get; set; }

        public Stream OpenRead()
        {
            return CustomOpen != null ? CustomOpen() : File.OpenRead(Path);
        }

        public PlatformFile Copy()
        {
            return (PlatformFile)MemberwiseClone();
        }
    }

    public class PlatformDrive : PlatformFile
    {
        public FileDriveType Type { get; set; }
        public long Capacity { get; set; }
        public long FreeSpace { get; set; }
        public long UsedSpace => Capacity - FreeSpace;
        // 0..1, read by the progress bar and PercentageColorConverter; a volume reporting no size counts as empty.
        public float UsedPercent => Capacity == 0 ? 0 : (float)UsedSpace / Capacity;
    }

    public class FileSearchFilter
    {
        public HashSet<string> Extensions { get; set; }
        public bool IncludeHiddenFiles { get; set; }
        public string Keyword { get; set; }
    }
}
