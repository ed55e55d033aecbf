using System.Collections.Generic;
using System.Threading.Tasks;

namespace XFCom.Services
{
    /// <summary>Device UI that platform code provides through DependencyService.</summary>
    public interface IUiService
    {
        /// <summary>
        /// Platform code must register an implementation before XFCommonUtils.Ui is used.
        /// DependencyService gives null otherwise.
        /// </summary>
        void ShowToast(string message);
        void RateApp();
        void RestartApp();
        void CloseApp();
        Task CreateNotificationAsync(NotificationContent notf);
    }

    public class NotificationContent
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public NotificationChannelInfo ChannelInfo { get; set; }
        public int? IconId { get; set; }
        public string ImageUrl { get; set; }
        public List<(string, string)> ExtraData { get; set; }
    }

    public class NotificationChannelInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? Importance { get; set; }
    }

    public class LanguageInfo
    {
        public string Code { get; set; }
        /// <summary>
        /// Languages always fills Name, falling back to the code, so the list never shows an empty
        /// item.
        /// </summary>
        public string Name { get; set; }

        // The language list shows items through ToString.
        public override string ToString() => Name;
    }
}
