using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace XFCom.XFFirebase.Services
{
    public interface IFirebaseAnlService
    {
        /// <summary>
        /// Each event carries exactly one parameter.
        /// </summary>
        void LogEvent(string name, string key, string value);
    }

    public interface IFirebaseMessageService
    {
    }

    public interface IFirebaseRemoteConfigService
    {
        void Initialize(long fetchIntervalSeconds, Dictionary<string, string> defaults);
        Task FetchSettingsAsync();
        void ActivateFetch();
        /// <summary>The value at key read as T, else fallback's.</summary>
        T Get<T>(string key, Func<T> fallback);
    }
}
