namespace FileExplorer
{
    public static class AppUtils
    {
        static readonly string[] Units = { "B", "KB", "MB", "GB" };

        // e.g. 1536 gives "1.5 KB".
        public static string FormatFileSize(long size)
        {
            double value = size;
            var unit = 0;
            // The loop stops at GB, so larger sizes stay in GB: 2 TB gives "2048 GB". Negative
            // sizes skip the loop and stay in B.
            while (value >= 1024 && unit < Units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            // "0.#" keeps at most one decimal and drops ".0": 1024 gives "1 KB".
            return $"{value:0.#} {Units[unit]}";
        }
    }
}
