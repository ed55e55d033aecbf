using System;

namespace Syncfusion.XForms.RichTextEditor
{
    /// <summary>
    /// This enum specifies the position of the toolbar in the rich text editor control.
    /// </summary>
    public enum ToolbarPosition
    {
        /// <summary>
        /// Set the position of the toolbar at the Bottom of the rich text editor.
        /// </summary>
        Bottom,
        /// <summary>
        /// Set the position of the toolbar at the Top of the rich text editor.
        /// </summary>
        Top
    }

    /// <summary>
    /// This enum defines the capabilities provided by the toolbar in <see cref="SfRichTextEditor"/>.
    /// </summary>
    [Flags]
    public enum ToolbarOptions
    {
        /// <summary>
        /// Show toolbar items for bold, italic, underline, strikethrough, font color, highlight color, font size, alignment, paragraph format and other common desktop and mobile operations.
        /// </summary>
        All = 0,
        /// <summary>
        /// Show Bold button in Toolbar.
        /// </summary>
        Bold = 1 << 0,
        /// <summary>
        /// Show Italic button in Toolbar.
        /// </summary>
        Italic = 1 << 1,
        /// <summary>
        /// Show Underline button in Toolbar.
        /// </summary>
        Underline = 1 << 2,
        /// <summary>
        /// Show Strikethrough button in Toolbar.
        /// </summary>
        Strikethrough = 1 << 5,
        /// <summary>
        /// Show Font Color button in Toolbar.
        /// </summary>
        FontColor = 1 << 3,
        /// <summary>
        /// Show Highlight Color button in Toolbar.
        /// </summary>
        HighlightColor = 1 << 4,
        /// <summary>
        /// Show Font size button in Toolbar.
        /// </summary>
        FontSize = 1 << 6,
        /// <summary>
        /// Show Alignment button in Toolbar.
        /// Provides the alignment commands where the alignment can be Left, center, and Right.
        /// </summary>
        Alignment = 1 << 7,
        /// <summary>
        /// Show Paragragh Format button in Toolbar.
        /// </summary>
        ParagraphFormat = 1 << 8,
        /// <summary>
        /// Show Increase Indent button in Toolbar.
        /// </summary>
        IncreaseIndent = 1 << 9,
        /// <summary>
        /// Show Decrease Indent button in Toolbar.
        /// </summary>
        DecreaseIndent = 1 << 10,
        /// <summary>
        /// Show ClearFormat button in Toolbar.
        /// </summary>
        ClearFormat = 1 << 11,
        /// <summary>
        /// Show Bulleted list button in Toolbar.
        /// </summary>
        BulletList = 1 << 12,
        /// <summary>
        /// Show numbered list button in Toolbar.
        /// </summary>
        NumberList = 1 << 13,
        /// <summary>
        /// Show Hyperlink button in Toolbar.
        /// </summary>
        Hyperlink = 1 << 14,
        /// <summary>
        /// Show Undo button in Toolbar.
        /// </summary>
        Undo = 1 << 15,
        /// <summary>
        /// Show Redo button in Toolbar.
        /// </summary>
        Redo = 1 << 16,
        /// <summary>
        /// Show Insert image button in Toolbar.
        /// </summary>
        InsertImage = 1 << 17,
        /// <summary>
        /// Show Font button in Toolbar.
        /// </summary>
        Font = 1 << 18,
        /// <summary>
        /// Show SuperScript button in Toolbar.
        /// </summary>
        SuperScript = 1 << 19,
        /// <summary>
        /// Show SubScript button in Toolbar.
        /// </summary>
        SubScript = 1 << 20
    }

    /// <summary>
    /// This ennum represents the style sheet val is used to set the style sheet in the control.
    /// </summary>
    public enum StyleSheetType
    {
        /// <summary>
        /// Specify the style as Default to use build-in style sheet for SfRichTextEditor component.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Specify the style as Internal to allow users to give own style sheet.
        /// </summary>
        Internal = 1
    }

    /// <summary>
    /// This enum specifies the auto size of the rich text editor.
    /// </summary>
    public enum AutoSizeOption
    {
        /// <summary>
        /// Specify the AutoSize option as disable to disable the auto size of the browser which is provided by this component.
        /// </summary>
        Disabled = 0,
        /// <summary>
        /// Specify the AutoSize option as TextChanges to enable the auto size of the browser which is provided by this component.
        /// </summary>
        TextChanges = 1
    }

    /// <summary>
    /// This enum represent the word wrap mode.
    /// </summary>
    public enum WordWrap
    {
        /// <summary>
        /// Specify the wordWrap as BreakWord to control the word wrap mode.
        /// </summary>
        BreakWord = 0,
        /// <summary>
        /// Specify the wordWrap as Normal to control the wordwrap mode.
        /// </summary>
        Normal = 1
    }

    /// <summary>
    ///  This enum represents the ImageSaveOption which are used set the saving option for image.
    /// </summary>
    public enum ImageSaveOption
    {
        /// <summary>
        /// Specify ImageSaveOption as Default to save inserted image as DataURL in html by default.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Specify ImageSaveOption as Base64 to save inserted image as Base64 in html.
        /// </summary>
        Base64 = 1
    }

    /// <summary>
    /// This enumeration represents the enter key configuration to configure the enter key presses in the rich text editor
    /// </summary>
    public enum EnterKey
    {
        /// <summary>
        /// Specifies the enter key as paragraph to specify the enter key press inserts a paragraph tag in the control
        /// </summary>
        Paragraph = 0,
        /// <summary>
        /// Specifies the enter key as div to specify the enter key press inserts a div tag in the control
        /// </summary>
        Div = 1
    }

    /// <summary>
    /// This enumeration represent the scrolling direction in the rich text editor
    /// </summary>
    public enum ScrollOrientation
    {
        /// <summary>
        /// Specify the Scroll orientation to Vertical to allow the vertical scrolling in the control
        /// </summary>
        Vertical = 0,
        /// <summary>
        /// Specify the Scroll orientation to None to restrict the scrolling in the control
        /// </summary>
        None = 1
    }


    /// <summary>
    /// Values 0 to 6 map headings 1 to 4, code, quotation and plain paragraph in that order;
    /// reordering changes every stored or compared value.
    /// </summary>
    internal enum ParagraphFormat
    {
        Heading1 = 0,
        Heading2 = 1,
        Heading3 = 2,
        Heading4 = 3,
        Code = 4,
        Quotation = 5,
        Paragraph = 6
    }	
}
