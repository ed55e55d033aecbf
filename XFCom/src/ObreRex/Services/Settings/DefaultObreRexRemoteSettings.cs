/*
 * Remote-configured settings whose rewards default to the shared static kaomoji list, also exposed
 * typed as Kaomoji.
 */
using System.Collections.Generic;

using XFCom.ObreRex.Models;

namespace XFCom.ObreRex.Services.Settings {
    public class DefaultObreRexRemoteSettings : BaseRemoteDailyRewardSettings {
        public List<Kaomoji> TorvivanReward => GetRewards<Kaomoji>();
        public override System.Collections.IList Rewards { get; set; } = Kaomoji.Kaomojis;
    }
}
