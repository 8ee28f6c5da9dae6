/*
 * Native dialog display modes; explicit hex values fix each member's integer.
 */
namespace NativeDialogModes
{
    public enum eModes
    {
		WEBVIEW_DIALOG_MODE          = 0x0000, 
		FAST_APP_SWITCH_SHARE_DIALOG = 0x0001
    }
}
