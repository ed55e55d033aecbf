using System.Collections.Generic;
using Xamarin.Forms;
using XFCom;

namespace System
{
    public static class XFComExtensions
    {
        /// <summary>
        /// A key with no text is itself used as the format string.
        /// </summary>
        public static string Loc(this string key, params object[] args) => XFCommonUtils.Loc(key, args);

        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> d, TKey key, TValue def)
        {
            return d.TryGetValue(key, out var value) ? value : def;
        }

        /// <summary>Runs callback with the page every intervalMs on the main thread.</summary>
        public static void SetTimer(this Page page, Action<object> callback, int intervalMs)
        {
            // Returning true makes Device.StartTimer run the callback again. Nothing here stops
            // it.
            Device.StartTimer(TimeSpan.FromMilliseconds(intervalMs), () =>
            {
                callback(page);
                return true;
            });
        }
    }
}
