/*
 * Enumerations shared by the file services and the converters.
 */
using Xamarin.Forms;

namespace FileExplorer.Services
{
    public enum MimeGroup
    {
        /// <summary>
        /// Values at or below zero are pseudo-groups, and the category list skips them.
        /// </summary>
        Others = -2,
        All = -1,
        Unknown = 0,
        Document = 1,
        Image,
        Archive,
        Spreadsheet,
        Text,
        Folder,
        Code,
        Video,
        Audio,
    }

    public enum MimeSubGroup
    {
        None,
        WordDoc,
        PdfDoc,
        PowerPointDoc,
        ExcelSheet
    }

    public enum FileDriveType
    {
        Unknown,
        Primary,
        External
    }
}
