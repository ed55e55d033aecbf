/*
 * A static holder for fixed ad unit ID strings and two shared ad service references that any code
 * can reach without passing instances around.
 */
using XFCom.Adm.Services;
using XFCom.Services;

namespace XFCom
{
    public static class XFComAdmUtils
    {
        /// <summary>
        /// These are const fields, so callers compile the literal values in, and a change here only
        /// reaches code that is rebuilt.
        /// </summary>
        public const string TestBannerAdUnitId = "ca-app-pub-3940256099942544/6300978111";
        public const string TestOpenAppAdUnitId = "ca-app-pub-3940256099942544/3419835294";
        public const string TestInterstitialAdUnitId = "ca-app-pub-3940256099942544/1033173712";
        public const string TestInterstitialVideoAdUnitId = "ca-app-pub-3940256099942544/8691691433";
        public const string TestRewardedAdUnitId = "ca-app-pub-3940256099942544/5224354917";
        public const string TestRewardedVideoAdUnitId = "ca-app-pub-3940256099942544/5354046379";
        public const string TestNativeAdvAdUnitId = "ca-app-pub-3940256099942544/2247696110";
        public const string TestNativeAdvVideoAdUnitId = "ca-app-pub-3940256099942544/1044960115";

        /// <summary>
        /// Both fields start as null and nothing here assigns them, so each must be set before use.
        /// Once assigned, one instance is shared by every caller.
        /// </summary>
        public static IIntersititialAdService IntersititialAdService;
        public static IAppOpenAdService AppOpenAdService;
    }
}
