/*
 * Holds the built-in kaomoji set as five named groups of ten strings each, which the Kaomoji
 * static constructor reads to build its flat list and typed groups.
 */
using System.Collections.Generic;

namespace XFCom.ObreRex.Models {
    public class LegacyKaomojiGroup {
        public string Name { get; set; }
        public List<string> Items { get; set; }

        /// <summary>
        /// Order matters here. Group order becomes each KaomojiGroup's Index and item order becomes
        /// each Kaomoji's Index. With ten items per group, the first item of the second group sits
        /// at position 10 of Kaomoji.Kaomojis. Reordering or inserting entries shifts every later
        /// index.
        /// </summary>
        public static readonly List<LegacyKaomojiGroup> DefaultGroups = new List<LegacyKaomojiGroup> {
            new LegacyKaomojiGroup {
                // In the string literals below, each doubled backslash is a single backslash in
                // the stored text.
                Name = "Cat-Happy",
                Items = new List<string> {
                    "(^ _ ^) ノ",
                    "(≧∇≦)/",
                    "ლ (° ◇ ° ლ)", "(= ^ _ ^ =)", "Ｏ(≧▽≦)Ｏ",
                    "(°◇°;)", "(─‿‿─)", "(¬‿¬)", "(◑‿◐)", "(✿◠‿◠)"
                }
            },
            new LegacyKaomojiGroup {
                Name = "Cat-Sad",
                Items = new List<string> {
                    "(︺︹︺)", "(╥_╥)", "(-_-#)", "ಠ▃ಠ", "ಠ 益 ಠ) ノ",
                    "( ≧Д≦)", "ಠ_ಠ", "ಥ_ಥ", "(ㄒoㄒ)", "⊙︿⊙"
                }
            },
            new LegacyKaomojiGroup {
                Name = "Cat-InLove",
                Items = new List<string> {
                    "（￣ε￣＠）", "(. ♥ з ♥).", "(^з^)-☆", "(ʃƪ ˘ ³˘)",
                    "(ΘεΘ;)", "（ﾉ´∀`）", "\\(-ㅂ-)/ ♥ ♥ ♥",
                    "(｡´ ‿｀♡)", "(｡♥‿♥｡)", "（。ˇ ⊖ˇ）♡"
                }
            },
            new LegacyKaomojiGroup {
                Name = "Cat-Neutral",
                Items = new List<string> {
                    "( ・_・)ノ", "(･_･”)", "＜(。_。)＞",
                    "ఠ_ఠ", "ゞ(・_・ヾ", "（//･_･//)", "¯\\(°_o)/¯",
                    "¯\\_(ツ)_/¯", "(→_→)", "╮(￣_￣)╭"
                }
            },
            new LegacyKaomojiGroup {
                Name = "Cat-Mad",
                Items = new List<string> {
                    "٩(×̯×)۶", "凸(｀0´)凸", "\\\\(≧σ≦)", "ヽ( ｀0´)ﾉ",
                    "(︶︹︺)", "（;≧皿≦）", "(╯°益°)╯彡┻━┻",
                    "(╬ Ò ‸ Ó)", "(*｀益´*)", "（▼へ▼メ）"
                }
            }
        };
    }
}
