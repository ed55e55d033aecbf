/*
 * Ad size choices for AdMobView. Using the Obsolete SmartBanner value raises a compiler warning.
 */
using System;

namespace XFCom.Adm.Views
{
    public enum AdSizeOption
    {
        Banner,
        Fluid,
        FullBanner,
        Invalid,
        LargeBanner,
        Leaderboard,
        MediumRectangle,
        Search,
        [Obsolete] SmartBanner,
        WideSkyscraper,
    }
}
