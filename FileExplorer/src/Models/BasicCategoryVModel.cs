/*
 * Builds the list of file categories and gives each one a name, an icon and a localized label.
 * Each category names either a MimeGroup or a MimeSubGroup. GetList takes a factory, so derived
 * code can reuse the same ordering with another item type.
 */
using FileExplorer.Services;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using XFCom.Views;

namespace FileExplorer.Models
{
    public class BasicCategoryVModel
    {

        protected static List<T> GetList<T>(Func<MimeGroup?, MimeSubGroup?, T> create, bool hasAll = true)
        {
            var cats = new List<T>();
            if (hasAll)
                cats.Add(create(FileExplorer.Services.MimeGroup.All, null));

            // The order is All (when hasAll is set), then every subgroup except None, then the
            // positive groups except Folder. That gives 13 entries: All, WordDoc, PdfDoc,
            // PowerPointDoc, ExcelSheet, then Document through Audio without Folder.
            foreach (MimeSubGroup sub in Enum.GetValues(typeof(MimeSubGroup)))
            {
                if (sub == FileExplorer.Services.MimeSubGroup.None)
                    continue;
                cats.Add(create(null, sub));
            }

            foreach (MimeGroup grp in Enum.GetValues(typeof(MimeGroup)))
            {
                // Skipping values at or below zero drops Others, All and Unknown.
                if ((int)grp <= 0 || grp == FileExplorer.Services.MimeGroup.Folder)
                    continue;
                cats.Add(create(grp, null));
            }

            return cats;
        }

        public static List<BasicCategoryVModel> Get() => GetList((group, subGroup) => new BasicCategoryVModel(group, subGroup));

        public BasicCategoryVModel(MimeGroup? mimeGroup, MimeSubGroup? mimeSubGroup)
        {
            // At least one must be set. Name uses the subgroup only when the group is null.
            if (!(mimeGroup.HasValue || mimeSubGroup.HasValue))
            {
                throw new ArgumentNullException("Both cannot be null");
            }

            this.MimeGroup = mimeGroup;
            this.MimeSubGroup = mimeSubGroup;
        }

        public MimeGroup? MimeGroup { get; set; }
        public MimeSubGroup? MimeSubGroup { get; set; }
        public string Name => MimeGroup?.ToString() ?? MimeSubGroup.ToString();
        public ImageSource Icon => ImageResourceConverter.Convert($"Types.{Name}.png");
        public virtual string Display => $"Cat_{Name}".Loc();
    }
}
