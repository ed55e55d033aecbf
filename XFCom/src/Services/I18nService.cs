using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace XFCom.Services
{
    /// <summary>
    /// String tables are the app's embedded resources named "*.Strings.&lt;code&gt;.json", each a flat
    /// JSON object of key to text; "languageName" names the language.
    /// </summary>
    public class I18nService
    {
        /// <summary>
        /// Preferences key that holds the chosen language code. Once set, it wins over the device
        /// language even when no table exists for it; Get then falls back to English.
        /// </summary>
        const string LanguageKey = "XFComLanguage";
        readonly Assembly app;
        readonly Dictionary<string, string> resourceNames = new Dictionary<string, string>();
        readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

        public I18nService(Assembly app)
        {
            this.app = app;
            foreach (var name in app.GetManifestResourceNames())
            {
                // The code is the dot-free segment before ".json", e.g. "App.Strings.de.json"
                // gives "de". A later resource with the same code replaces an earlier one.
                var m = Regex.Match(name, @"\.Strings\.([^.]+)\.json$");
                if (m.Success)
                {
                    resourceNames[m.Groups[1].Value] = name;
                }
            }
        }

        public string LanguageCode
        {
            get
            {
                // Default: the device's two-letter language if a table exists for it, else "en".
                var device = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                return Preferences.Get(LanguageKey, resourceNames.ContainsKey(device) ? device : "en");
            }
            set => Preferences.Set(LanguageKey, value);
        }

        /// <summary>
        /// Reading each name loads that table. A table without "languageName" is listed by its
        /// code.
        /// </summary>
        public List<LanguageInfo> Languages => resourceNames.Keys
            .Select(c => new LanguageInfo { Code = c, Name = Lookup(c, "languageName") ?? c })
            .ToList();

        /// <summary>Text in the current language, then English; null when neither has the key.</summary>
        public string Get(string key) => Lookup(LanguageCode, key) ?? Lookup("en", key);

        /// <summary>
        /// Null when the code has no resource or its table lacks the key.
        /// </summary>
        string Lookup(string code, string key)
        {
            Dictionary<string, string> table;
            lock (tables)
            {
                // Each table is read once, when first asked for.
                if (!tables.TryGetValue(code, out table) && resourceNames.TryGetValue(code, out var name))
                {
                    using (var reader = new StreamReader(app.GetManifestResourceStream(name)))
                    {
                        table = tables[code] = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
                    }
                }
            }
            return table != null && table.TryGetValue(key, out var text) ? text : null;
        }
    }
}
