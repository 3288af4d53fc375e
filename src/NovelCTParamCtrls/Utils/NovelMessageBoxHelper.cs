/*
 * Shows a standard WPF message box with MessageBoxOptions.DefaultDesktopOnly, so the box is not
 * owned by any window.
 */
using System.Windows;

namespace LanbeFen.NovelCTParamCtrls.Utils
{
    public class NovelMessageBoxHelper
    {
        public static MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {

            return MessageBox.Show(text, caption, button, icon, defaultResult, MessageBoxOptions.DefaultDesktopOnly);
        }
    }
}
