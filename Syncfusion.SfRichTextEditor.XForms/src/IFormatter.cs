/*
 * Declares the platform-side editing operations that shared code reaches through
 * DependencyService.Get<IFormatter>(), as ToolbarSettings does with SetToolbarSettings. Every
 * member takes the native editor object first, typed as object so the shared layer needs no
 * platform types. Every member returns void, so none hands a result back to its caller. Many
 * values, such as colors, font sizes and paragraph formats, travel as strings. The rest take a
 * bool, a double, a Thickness or a WordWrap.
 */
namespace Syncfusion.XForms.RichTextEditor
{
	[System.Security.SecuritySafeCritical]
	internal interface IFormatter
    {
        [System.Security.SecuritySafeCritical]
        void LoadData(object nativeObject, string data);
        [System.Security.SecuritySafeCritical]
        void ToggleBold(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void ToggleItalic(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void ToggleUnderline(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void ToggleStrikethrough(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void ToggleNumberedList(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void ToggleBulletList(object nativeObject);
        /// <summary>
        /// The format arrives as a string, not as the internal ParagraphFormat enum.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        void SetParagraphFormat(object nativeObject, string heading);
        [System.Security.SecuritySafeCritical]
        void ClearFormat(object nativeObject);
        /// <summary>
        /// SetFontSize takes a string, while SetDefaultFontSize and SetPlaceHolderFontSize below
        /// take a double.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        void SetFontSize(object nativeObject, string fontSize);
        [System.Security.SecuritySafeCritical]
        void SetFontColor(object nativeObject, string color);
        /// <summary>
        /// The image size travels as height and width strings, next to the image string and the
        /// isBase64 flag.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        void InsertImageSource(object nativeObject, string base64String, string height, string width, bool isBase64);
        [System.Security.SecuritySafeCritical]
        void HighlightColor(object nativeObject, string color);
        [System.Security.SecuritySafeCritical]
        void AlignLeft(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void AlignCenter(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void AlignRight(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void AlignFull(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void IncreaseIndent(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void DecreaseIndent(object nativeObject);
        void Focus(object nativeObject);
        void Unfocus(object nativeObject);
        void PlaceHolder(object nativeObject, string data);
        void Undo(object nativeObject);
        void Redo(object nativeObject);
        void EnableRTL(object nativeObject, bool data);
        void InsertHyperlink(object nativeObject, string url, string text);
        void EditHyperlink(object nativeObject, string url, string text);
        void ReadOnly(object nativeObject, bool data);
        void BackgroundColor(object nativeObject, string color);
        void PreserveRange(object nativeObject);
        void RemoveHyperlink(object nativeObject);
        /// <summary>
        /// Returns void, so no height comes back to the caller through this call.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        void GetScrollHeight(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void ShowToolbar(object nativeObject, bool newValue);
        [System.Security.SecuritySafeCritical]
        void HideToolbar(object nativeObject, bool newValue);
        [System.Security.SecuritySafeCritical]
        void SetMinimumHeight(object nativeObject, double webViewHeight);
        /// <summary>
        /// SetFont and SetDefaultFont pass a font name with a fontStream string, while ApplyFont
        /// passes only the name.
        /// </summary>
        void SetFont(object nativeObject, string fontName, string fontStream);
        void ApplyFont(object nativeObject, string fontName);
        void SetDefaultFont(object nativeObject, string fontName, string fontStream);
        /// <summary>
        /// The only member taking a Xamarin.Forms type: the content padding as a Thickness.
        /// </summary>
        void SetContentPadding(object nativeObject, Xamarin.Forms.Thickness thickness);
        void SetDefaultFontColor(object nativeObject, string fontColor);
        void SetDefaultFontSize(object nativeObject, double fontSize);
        void SetPlaceHolderFontColor(object nativeObject, string color);
        void SetPlaceHolderFontFamily(object nativeObject, string fontfamily, string fontStream);
        void SetPlaceHolderFontSize(object nativeObject, double fontsize);
        /// <summary>
        /// Carries no settings values; ToolbarSettings calls it on iOS after it changes toolbar
        /// colors.
        /// </summary>
        void SetToolbarSettings(object nativeObject);
        void SelectRange(object nativeObject);
        [System.Security.SecuritySafeCritical]
        void InsertText(object nativeObject, string text);
        void SetToolbarPosition (object nativeObject);
        void ToggleSuperScript(object nativeObject);
        void ToggleSubScript(object nativeObject);
        void SetCursorPosition(object nativeObject, string cursorPosition);
        void UpdateToolbar(object nativeObject);
        void UpdateToolbarItems(object nativeObject);
        /// <summary>
        /// Takes the public WordWrap enum directly instead of a string.
        /// </summary>
        void UpdateWordWrapMode(object nativeObject, WordWrap wordWrap);
        void EnableSystemKeyboard(object nativeObject, bool newValue);
    }
}
