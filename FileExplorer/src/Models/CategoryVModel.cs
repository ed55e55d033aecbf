/*
 * Two bindable view models built on BasicCategoryVModel, each with a static Get that hands
 * BasicCategoryVModel.GetList a factory lambda and a flag (true for CategoryVModel, false for
 * SwitchCategoryVModel). CategoryVModel shows a localized category name with a count and raises
 * change notifications as the count arrives. SwitchCategoryVModel carries Checked and Enabled
 * flags for toggle controls. Both start PropertyChanged with an empty handler, so it can be raised
 * without a null check.
 */
using System.Collections.Generic;
using System.ComponentModel;
using static System.XFComExtensions;
using FileExplorer.Services;

namespace FileExplorer.Models
{
    public class CategoryVModel:BasicCategoryVModel, INotifyPropertyChanged
    {

        #region Nothing
        public static List<CategoryVModel> Get()
        {
            return BasicCategoryVModel.GetList((group, subGroup) =>
            {
                return new CategoryVModel(group, subGroup);

            },true);
        }   
        #endregion

        #region Binding
        #region Display
        public override string Display
        {
            get
            {
                // A null Count shows "..." in place of a number; for example, Name "Video" with
                // Count 3 gives the localized "Cat_Video" text followed by " (3)".
                return   ("Cat_" + Name).Loc() + " (" + (Count?.ToString() ?? "...")  + ")" ;
            }
        }
        #endregion
        #region Count
        /// <summary>
        /// The empty starting handler means PropertyChanged is never null, so the setters below
        /// invoke it directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged= new PropertyChangedEventHandler((a, b) => { });
        private int? count;

        public int? Count { get => count;
            set {
                count = value;
                PropertyChanged(this,new PropertyChangedEventArgs(nameof(Count)));
                // Display is built from Count, so it is raised too to make bound labels refresh.
                PropertyChanged(this, new PropertyChangedEventArgs(nameof( Display)));
            }
        }
        #endregion
        #endregion





        #region Utilities
        public CategoryVModel(MimeGroup? mimeGroup, MimeSubGroup? mimeSubGroup) : base(mimeGroup, mimeSubGroup)
        {
        }
        #endregion
    }
    public class SwitchCategoryVModel : BasicCategoryVModel, INotifyPropertyChanged
    {
        #region Nothing
        public static List<SwitchCategoryVModel> Get()
        {
            return BasicCategoryVModel.GetList((group, subGroup) =>
            {
                return new SwitchCategoryVModel(group, subGroup);
            }, false);
        }
        #endregion
        #region Binding
        #region Checked
        public event PropertyChangedEventHandler PropertyChanged = new PropertyChangedEventHandler((a, b) => { });
        private bool @checked;
        public bool Checked
        {
            get => @checked;
            set
            {
                @checked = value;
                // Raised on every set, even when the value is unchanged.
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(Checked)));
            }
        }
        #endregion
        #region Enabled
        private bool enabled;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(Enabled)));
            }
        }
        #endregion
        #endregion

        #region Utilities
        public SwitchCategoryVModel(MimeGroup? mimeGroup, MimeSubGroup? mimeSubGroup) : base(mimeGroup, mimeSubGroup)
        {
        }
        #endregion
    }
}
