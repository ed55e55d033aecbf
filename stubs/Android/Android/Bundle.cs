// Stand-in for Android.OS.Bundle's string values.
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public partial class Bundle
    {
        /// <summary>
        /// Gives key=value pairs joined by spaces, not Android's Bundle[{...}] form.
        /// </summary>
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void PutString(string key, string value) => values[key] = value;

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;

        public override string ToString() => string.Join(" ", values.Select(p => $"{p.Key}={p.Value}"));
    }
}
