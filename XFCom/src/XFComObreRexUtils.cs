using XFCom.ObreRex.Services;
using XFCom.ObreRex.Views;
using XFCom.Views;

namespace XFCom
{
    public static class XFComObreRexUtils
    {
        /// <summary>
        /// Must be set before any DefaultObreRexPage is created, since the page's timer and
        /// handlers read it without a null check.
        /// </summary>
        public static IDailyRewardService DailyRewardService { get; set; }

        public static ImageResourceExtension CreateLightrayImageResource()
        {
            return new ImageResourceExtension
            {
                Source = "lightray.png",
                Assembly = typeof(DefaultObreRexPage).Assembly,
            };
        }
    }
}
