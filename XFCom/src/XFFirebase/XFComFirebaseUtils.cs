using XFCom.XFFirebase.Services;

namespace XFCom
{
    /// <summary>Firebase services; platform code sets them.</summary>
    public static class XFComFirebaseUtils
    {
        /// <summary>
        /// Null until platform code sets them. Nothing here supplies a default.
        /// </summary>
        public static IFirebaseAnlService Analytics { get; set; }
        public static IFirebaseMessageService Message { get; set; }
        public static IFirebaseRemoteConfigService Config { get; set; }
    }
}
