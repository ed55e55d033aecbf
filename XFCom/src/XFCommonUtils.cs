using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using XFCom.Services;
using XFCom.Views;

namespace XFCom
{
    public static class XFCommonUtils
    {
        /// <summary>The app assembly: string tables and images are looked up in it.</summary>
        public static Assembly AppAssembly { get; private set; }

        /// <summary>Null until RegisterCommonServices runs; tests may set it.</summary>
        public static I18nService I18n { get; set; }

        public static IUiService Ui => DependencyService.Get<IUiService>();

        public static void RegisterCommonServices(Assembly app)
        {
            AppAssembly = app;
            I18n = new I18nService(app);
            Application.Current.Resources["localizedText"] = new LocalizedTextConverter();
        }

        /// <summary>Text for key in the current language, then English, else the key itself.</summary>
        public static string Loc(string key, params object[] args)
        {
            var text = I18n?.Get(key) ?? key;
            return args?.Length > 0 ? string.Format(text, args) : text;
        }

        /// <summary>The image embedded in assembly (default: the app) whose name ends with "." + file.</summary>
        public static ImageSource GetEmbeddedImageSrc(string file, Assembly assembly = null)
        {
            assembly = assembly ?? AppAssembly;
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + file));
            return name == null ? null : ImageSource.FromResource(name, assembly);
        }
    }
}
