// Stand-in for Android's ContentResolver, cursor and IOpenableColumns: a content://<authority>/<path>
// URI stands for the file /<path>; Query gives its name and size, OpenInputStream its bytes.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        public const string SchemeFile = "file";
        public const string SchemeContent = "content";

        /// <summary>
        /// Projection, selection and arguments are ignored: both columns come back whatever is
        /// asked, where Android returns only the projected ones.
        /// </summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs)
        {
            var file = new FileInfo(uri.Path);
            return new Android.Database.RowCursor(new Dictionary<string, object>
            {
                [Android.Provider.IOpenableColumns.DisplayName] = file.Name,
                [Android.Provider.IOpenableColumns.Size] = file.Length,
            });
        }

        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
    }
}

namespace Android.Provider
{
    public static class IOpenableColumns
    {
        public const string DisplayName = "_display_name";
        public const string Size = "_size";
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int GetColumnIndex(string name);
        bool MoveToFirst();
        string GetString(int column);
        long GetLong(int column);
    }

    // A cursor over one row.
    class RowCursor : Java.Lang.Object, ICursor
    {
        readonly List<string> names;
        readonly List<object> values;

        public RowCursor(Dictionary<string, object> row)
        {
            names = new List<string>(row.Keys);
            values = new List<object>(row.Values);
        }

        public int GetColumnIndex(string name) => names.IndexOf(name);

        public bool MoveToFirst() => true;

        public string GetString(int column) => values[column]?.ToString();

        public long GetLong(int column) => Convert.ToInt64(values[column]);
    }
}
