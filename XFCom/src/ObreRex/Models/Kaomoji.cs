/*
 * Builds a flat list of kaomoji once per process, in a static constructor, from the default legacy
 * groups, and links each item to a new KaomojiGroup that also holds it. Each kaomoji carries its
 * position within its group and a reference back to that group. A kaomoji whose content equals the
 * lock character counts as locked.
 */
using System;
using System.Collections.Generic;

namespace XFCom.ObreRex.Models {
    public class Kaomoji {
        public const string LockChar = "🔒";
        public static readonly Kaomoji LockedKaomoji = new Kaomoji { Content = LockChar };
        public static readonly List<Kaomoji> Kaomojis;
        public string Content { get; set; }

        public KaomojiGroup Group { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// Locked state depends only on content, so any kaomoji, not only LockedKaomoji, reports
        /// locked if its content is the lock character.
        /// </summary>
        public bool IsLocked => Content == LockChar;

        public Kaomoji() {
        }

        static Kaomoji() {
            var list = Kaomojis = new List<Kaomoji>();

            int groupIndex = 0;
            foreach (var legacyGroup in LegacyKaomojiGroup.DefaultGroups) {
                var group = new KaomojiGroup {
                    Name = legacyGroup.Name,
                    Index = groupIndex++,
                };

                int index = 0;
                foreach (var item in legacyGroup.Items) {
                    var kaomoji = new Kaomoji {
                        Index = index++,
                        Content = item,
                        Group = group,
                    };
                    list.Add(kaomoji);
                    group.Add(kaomoji);
                }

                group.TotalCount = group.Count;
            }
        }
    }

    public class KaomojiGroup : List<Kaomoji> {
        public KaomojiGroup() {
        }

        public KaomojiGroup(IEnumerable<Kaomoji> collection)
            : base(collection) {
        }
        public string Name { get; set; }
        public int Index { get; set; }

        public int TotalCount { get; set; }
    }
}
