/*
 * Holds the toolbar colors as bindable properties and repaints the editor's toolbar when they
 * change. Each change handler first checks where the property was set. On an SfRichTextEditor, it
 * copies the value into that editor's ToolbarSettings or paints views directly. On a
 * ToolbarSettings, it walks Parent.Toolbar, its items and the grids from
 * Parent.GetToolbarContainer(). No view is repainted until Parent and Parent.Toolbar are both
 * non-null, so values set earlier are stored but not applied by these handlers, and four of the
 * handlers also call IFormatter.SetToolbarSettings on iOS.
 */
using Syncfusion.Buttons.XForms;
using Syncfusion.SfComboBox.XForms;
using Xamarin.Forms;

namespace Syncfusion.XForms.RichTextEditor
{
    /// <summary>
    /// ToolbarSettings used to customize the toolbar communications.
    /// </summary>
    public class ToolbarSettings : BindableObject
    {
        /// <summary>
        /// The bindable property for <see cref="ToolbarBackgroundColorProperty"/>
        /// </summary>  
        public static readonly BindableProperty ToolbarBackgroundColorProperty =
            BindableProperty.Create("ToolbarBackgroundColor", typeof(Color), typeof(ToolbarSettings), Color.FromHex("#FAFAFA"),
                propertyChanged: OnToolbarBackgroundColorChanged);

        /// <summary>
        /// The bindable property for <see cref="BackgroundColorProperty"/>
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create("BackgroundColor", typeof(Color), typeof(ToolbarSettings), Color.FromHex("#FAFAFA"),
                propertyChanged: OnBackgroundColorChanged);

        /// <summary>
        /// The bindable property for <see cref="TextColorProperty"/>
        /// </summary>  
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create("TextColor", typeof(Color), typeof(ToolbarSettings), Color.FromHex("#DE333333"),
                propertyChanged: OnTextColorChanged);
        /// <summary>
        /// This property does not back the ButtonToggleColor property below. Its handler reacts
        /// only when it is set on an SfRichTextEditor, and then copies the value into that editor's
        /// ToolbarSettings.ButtonToggleColor.
        /// </summary>
        internal static readonly BindableProperty ButtonToggleColorProperty =
            BindableProperty.Create("ButtonToggleColor", typeof(Color), typeof(ToolbarSettings), Color.FromHex("#DE333333"),
                propertyChanged: OnButtonSelectionColorChanged);
        /// <summary>
        /// The default is black at 0.12 alpha. When set on an editor, the handler paints the top
        /// and bottom toolbar grid borders and then forwards the value to the editor's
        /// ToolbarSettings.
        /// </summary>
        internal static readonly BindableProperty ToolbarBorderColorProperty =
            BindableProperty.Create("ToolbarBorderColor", typeof(Color), typeof(ToolbarSettings), Color.FromRgba(0, 0, 0, 0.12),
                propertyChanged: OnToolbarBorderColorChanged);
        /// <summary>
        /// Handled only when set on an SfRichTextEditor, where the handler recolors the Label
        /// children of the toolbar.
        /// </summary>
        internal static readonly BindableProperty ToolbarLineSeparatorColorProperty =
            BindableProperty.Create("ToolbarLineSeparatorColor", typeof(Color), typeof(ToolbarSettings), Color.LightGray,
                propertyChanged: OnToolbarDividerColorChanged);
        /// <summary>
        /// When set on an SfRichTextEditor, the handler copies the value into that editor's
        /// ToolbarSettings.PopupBorderColor. No view is repainted by this handler.
        /// </summary>
        internal static readonly BindableProperty PopupBorderColorProperty =
            BindableProperty.Create("PopupBorderColor", typeof(Color), typeof(ToolbarSettings), Color.LightGray,
                propertyChanged: OnPopupBorderColorChanged);
        /// <summary>
        /// Like ButtonToggleColorProperty, it reacts only on an SfRichTextEditor and copies the
        /// value into the plain ColorButtonSelectionColor property.
        /// </summary>
        internal static readonly BindableProperty ColorButtonSelectionColorProperty =
            BindableProperty.Create("ColorButtonSelectionColor", typeof(Color), typeof(ToolbarSettings), Color.FromHex("#DE333333"),
                propertyChanged: OnColorButtonSelectionColorChanged);

        /// <summary>
        /// Gets or sets the text color of the toolbar items.
        /// </summary>
        public Color TextColor
        {
            get
            {
                return (Color)GetValue(TextColorProperty);
            }
            set
            {
                // SetValue fires OnTextColorChanged with this instance. That handler recolors the
                // toolbar buttons once Parent and its Toolbar exist.
                SetValue(TextColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the background color of the toolbar items.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return (Color)GetValue(BackgroundColorProperty);
            }
            set
            {
                // SetValue fires OnBackgroundColorChanged, which repaints every toolbar item whose
                // button does not already have this color.
                SetValue(BackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the background color of the toolbar.
        /// </summary>
        public Color ToolbarBackgroundColor
        {
            get
            {
                return (Color)GetValue(ToolbarBackgroundColorProperty);
            }
            set
            {
                // SetValue fires OnToolbarBackgroundColorChanged, which paints the toolbar and the
                // grids of its container.
                SetValue(ToolbarBackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// The owning editor. Every handler branch for a ToolbarSettings needs this property and
        /// its Toolbar to be non-null before it repaints any view.
        /// </summary>
        internal SfRichTextEditor Parent { get; set; }

        internal Color ToolbarBorderColor
        {
            get
            {
                return (Color)GetValue(ToolbarBorderColorProperty);
            }
            set
            {
                SetValue(ToolbarBorderColorProperty, value);
            }
        }
        internal Color ToolbarLineSeparatorColor
        {
            get
            {
                return (Color)GetValue(ToolbarLineSeparatorColorProperty);
            }
            set
            {
                SetValue(ToolbarLineSeparatorColorProperty, value);
            }
        }
        internal Color PopupBorderColor
        {
            get
            {
                return (Color)GetValue(PopupBorderColorProperty);
            }
            set
            {
                SetValue(PopupBorderColorProperty, value);
            }
        }

        /// <summary>
        /// Plain auto-property, not stored through ButtonToggleColorProperty, so assigning it
        /// directly runs no handler.
        /// </summary>
        internal Color ButtonToggleColor { get; set; }
        /// <summary>
        /// Also a plain auto-property, separate from ColorButtonSelectionColorProperty, with no
        /// change handler.
        /// </summary>
        internal Color ColorButtonSelectionColor { get; set; }

        #region Private static methods
        private static void OnButtonSelectionColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The property was set on the editor itself, so the handler works on the
            // ToolbarSettings that editor exposes. It stores the value only and makes no native
            // call.
            if (bindable is SfRichTextEditor)
            {
                var bindableObj = (bindable as SfRichTextEditor).ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    bindableObj.ButtonToggleColor = (Color)newValue;
                }
            }
        }
        private static void OnToolbarBorderColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfRichTextEditor)
            {
                var bindableObj = (bindable as SfRichTextEditor).ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    // The top and bottom borders take the same color. GetToolbarContainer() is
                    // called again for each one.
                    bindableObj.Parent.GetToolbarContainer().ToolbarGridBorder.BackgroundColor = (Color)newValue;
                    bindableObj.Parent.GetToolbarContainer().ToolbarGridBottomBorder.BackgroundColor = (Color)newValue;
                    // Setting the value on the ToolbarSettings re-enters this handler through its
                    // ToolbarSettings branch, which pushes the settings to the native view on iOS.
                    // Xamarin.Forms fires the handler only when the stored value actually changes.
                    bindableObj.Parent.ToolbarSettings.ToolbarBorderColor = (Color)newValue;
                }
            }
            else if (bindable is ToolbarSettings)
            {
                var bindableObj = bindable as ToolbarSettings;
                // Only iOS is updated in this branch, and only after Parent and its Toolbar are
                // set.
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null && Device.RuntimePlatform == Device.iOS)
                {
                    // SetToolbarSettings receives only the native object; the color itself is not
                    // passed.
                    DependencyService.Get<IFormatter>().SetToolbarSettings(bindableObj.Parent.SFRTEView.NativeObject);
                }
            }
        }
        private static void OnToolbarDividerColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfRichTextEditor)
            {
                var bindableObj = (bindable as SfRichTextEditor).ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null)
                {
                    if (bindableObj.Parent.Toolbar != null)
                    {
                        // Only Label children are recolored, so buttons and other views in
                        // Toolbar.Children keep their color.
                        foreach (View view in bindableObj.Parent.Toolbar.Children)
                        {
                            if (view is Label)
                            {
                                view.BackgroundColor = (Color)newValue;
                            }
                        }
                    }
                }
            }
        }
        private static void OnPopupBorderColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfRichTextEditor)
            {
                var bindableObj = (bindable as SfRichTextEditor).ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    // This copy goes through PopupBorderColorProperty again with the
                    // ToolbarSettings as bindable, and this handler has no branch for that case.
                    bindableObj.PopupBorderColor = (Color)newValue;
                }
            }
        }
        private static void OnColorButtonSelectionColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfRichTextEditor)
            {
                var bindableObj = (bindable as SfRichTextEditor).ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    bindableObj.ColorButtonSelectionColor = (Color)newValue;
                }
            }
        }
        private static void OnToolbarBackgroundColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfRichTextEditor)
            {
                var bindableObj = (bindable as SfRichTextEditor).ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    // Forwarding the value to the editor's ToolbarSettings re-enters this handler
                    // through the ToolbarSettings branch below, and that branch does the
                    // repainting.
                    bindableObj.ToolbarBackgroundColor = (Color)newValue;
                }
            }
            else if (bindable is ToolbarSettings)
            {
                var bindableObj = bindable as ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    // The toolbar, its grid, the sub-toolbar grid and the sub-toolbar all take the
                    // same color.
                    bindableObj.Parent.Toolbar.BackgroundColor = (Color)newValue;
                    bindableObj.Parent.GetToolbarContainer().ToolbarGrid.BackgroundColor = (Color)newValue;
                    bindableObj.Parent.GetToolbarContainer().SubToolbarGrid.BackgroundColor = (Color)newValue;
                    bindableObj.Parent.GetToolbarContainer().SubToolbar.BackgroundColor = (Color)newValue;
                    // Repeats the Parent check and also requires SFRTEView and its NativeObject
                    // before calling into the platform.
                    if (Device.RuntimePlatform == Device.iOS && bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.SFRTEView != null && bindableObj.Parent.SFRTEView.NativeObject != null)
                    {
                        DependencyService.Get<IFormatter>().SetToolbarSettings(bindableObj.Parent.SFRTEView.NativeObject);
                    }
                }
            }
        }
        private static void OnBackgroundColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfRichTextEditor)
            {
                var bindableObj = (bindable as SfRichTextEditor).ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    // Forwarding the value re-enters this handler as a ToolbarSettings change, and
                    // that branch repaints the items.
                    bindableObj.BackgroundColor = (Color)newValue;
                }
            }
            else if (bindable is ToolbarSettings)
            {
                var bindableObj = bindable as ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    // An item is skipped when it has no Button or when its Button already has the
                    // new color, and then its border or combo box is not touched either. For
                    // example, if BackgroundColor is set to #FAFAFA, an item whose button is
                    // already #FAFAFA keeps its current border color.
                    foreach (var item in bindableObj.Parent.Toolbar.ToolbarItems)
                    {
                        if (item.Button != null && item.Button.BackgroundColor != (Color)newValue)
                        {
                            item.Button.BackgroundColor = (Color)newValue;
                            // Borders and combo boxes follow the background only when a theme is
                            // applied or on UWP. On other platforms only Button.BackgroundColor
                            // changes. For a combo box, the box, its drop-down and its drop-down
                            // button all take the color.
                            if (bindableObj.Parent.IsThemeApplied || Device.RuntimePlatform == Device.UWP)
                            {
                                // An SfButtonItemExt has a separate Border view. Both its outline
                                // and its fill take the color, along with the button's own border.
                                if (item is SfButtonItemExt)
                                {
                                    (item as SfButtonItemExt).Border.BorderColor = (Color)newValue;
                                    (item as SfButtonItemExt).Border.BackgroundColor = (Color)newValue;
                                    item.Button.BorderColor = (Color)newValue;
                                }
                                else if (item is SfComboBoxExt)
                                {
                                    (item as SfComboBoxExt).ComboBox.BackgroundColor = (Color)newValue;
                                    (item as SfComboBoxExt).ComboBox.DropDownBackgroundColor = (Color)newValue;
                                    (item as SfComboBoxExt).ComboBox.DropDownButtonSettings.BackgroundColor = (Color)newValue;
                                }
                                else
                                {
                                    // Other items only have their button border matched to the new
                                    // background.
                                    item.Button.BorderColor = (Color)newValue;
                                }
                            }
                        }
                    }
                }
                // This iOS call sits outside the Toolbar check. With Parent and its native object
                // set, it runs even while Parent.Toolbar is still null.
                if (Device.RuntimePlatform == Device.iOS && bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.SFRTEView != null && bindableObj.Parent.SFRTEView.NativeObject != null)
                {
                    DependencyService.Get<IFormatter>().SetToolbarSettings(bindableObj.Parent.SFRTEView.NativeObject);
                }
            }
        }
        private static void OnTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfRichTextEditor)
            {
                var bindableObj = (bindable as SfRichTextEditor).ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    bindableObj.TextColor = (Color)newValue;
                }
            }
            else if (bindable is ToolbarSettings)
            {
                var bindableObj = bindable as ToolbarSettings;
                if (bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.Toolbar != null)
                {
                    foreach (var item in bindableObj.Parent.Toolbar.ToolbarItems)
                    {
                        // As with the background, items are skipped entirely when their Button is
                        // null or already has this text color.
                        if (item.Button != null && item.Button.TextColor != (Color)newValue)
                        {
                            item.Button.TextColor = (Color)newValue;
                            // On a themed toolbar or on UWP, a combo box item also takes the color
                            // for its text and its drop-down text.
                            if (bindableObj.Parent.IsThemeApplied || Device.RuntimePlatform == Device.UWP)
                            {
                                if (item is SfComboBoxExt)
                                {
                                    (item as SfComboBoxExt).ComboBox.TextColor = (Color)newValue;
                                    (item as SfComboBoxExt).ComboBox.DropDownTextColor = (Color)newValue;
                                }
                                else
                                {
                                    item.Button.TextColor = (Color)newValue;
                                }
                            }
                        }
                    }

                    // Unlike in OnBackgroundColorChanged, this iOS call runs only when the Toolbar
                    // exists.
                    if (Device.RuntimePlatform == Device.iOS && bindableObj != null && bindableObj.Parent != null && bindableObj.Parent.SFRTEView != null && bindableObj.Parent.SFRTEView.NativeObject != null)
                    {
                        DependencyService.Get<IFormatter>().SetToolbarSettings(bindableObj.Parent.SFRTEView.NativeObject);
                    }
                }
            }
        }
        #endregion 
    }
}
