/*
 * Same reward setup as the remote variant but without remote overrides; both share the one static
 * kaomoji list.
 */
using System.Collections.Generic;

using XFCom.ObreRex.Models;

namespace XFCom.ObreRex.Services.Settings {
    public class DefaultObreRexSettings : BaseDailyRewardsSettings {
        public List<Kaomoji> TorvivanReward => GetRewards<Kaomoji>();
        public override System.Collections.IList Rewards { get; set; } = Kaomoji.Kaomojis;

    }
}
