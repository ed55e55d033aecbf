using System;
using System.Collections.Generic;

namespace FileExplorer.Services
{
    public class MimeType
    {
        public MimeGroup Group { get; set; }
        public MimeSubGroup SubGroup { get; set; }
        // Shares the category names ("Cat_<SubGroup or Group>"), read at show time so a language change applies.
        public string FriendlyName => $"Cat_{(SubGroup != MimeSubGroup.None ? SubGroup.ToString() : Group.ToString())}".Loc();
    }

    public static class MimeMapping
    {
        public static readonly MimeType DefaultMime = new MimeType { Group = MimeGroup.Unknown };
        public static readonly MimeType FolderMime = new MimeType { Group = MimeGroup.Folder };

        // Keys are extensions with the dot; look-ups ignore case.
        public static readonly Dictionary<string, MimeType> FileMimes = Build(
            (MimeGroup.Document, MimeSubGroup.WordDoc, ".doc .docx"),
            (MimeGroup.Document, MimeSubGroup.PdfDoc, ".pdf"),
            (MimeGroup.Document, MimeSubGroup.PowerPointDoc, ".ppt .pptx"),
            (MimeGroup.Spreadsheet, MimeSubGroup.ExcelSheet, ".xls .xlsx"),
            (MimeGroup.Document, MimeSubGroup.None, ".odt .odp .rtf .epub"),
            (MimeGroup.Spreadsheet, MimeSubGroup.None, ".ods .csv"),
            (MimeGroup.Image, MimeSubGroup.None, ".jpg .jpeg .png .gif .bmp .webp .heic"),
            (MimeGroup.Archive, MimeSubGroup.None, ".zip .rar .7z .tar .gz"),
            (MimeGroup.Text, MimeSubGroup.None, ".txt .log .md .ini"),
            (MimeGroup.Code, MimeSubGroup.None, ".cs .java .kt .js .ts .py .c .cpp .h .html .css .xml .xaml .json .sh"),
            (MimeGroup.Video, MimeSubGroup.None, ".mp4 .mkv .avi .mov .webm .3gp"),
            (MimeGroup.Audio, MimeSubGroup.None, ".mp3 .wav .ogg .flac .m4a .aac"));

        public static readonly HashSet<string> ExtAllSupported = new HashSet<string>(FileMimes.Keys, StringComparer.OrdinalIgnoreCase);

        public static MimeType TryGetMime(string ext)
        {
            return FileMimes.TryGetValue(ext, out var mime) ? mime : DefaultMime;
        }

        static Dictionary<string, MimeType> Build(params (MimeGroup group, MimeSubGroup sub, string exts)[] types)
        {
            var map = new Dictionary<string, MimeType>(StringComparer.OrdinalIgnoreCase);
            foreach (var (group, sub, exts) in types)
            {
                var mime = new MimeType { Group = group, SubGroup = sub };
                foreach (var ext in exts.Split(' '))
                {
                    map[ext] = mime;
                }
            }
            return map;
        }
    }
}
