// Stand-in for the maker's RSG.Editor.Controls library (no registry serves it): message boxes.
using System;
using System.Windows;

namespace RSG.Editor.Controls
{
    /// <summary>
    /// Shows message boxes and returns the user's answer.
    /// </summary>
    public static class RsMessageBox
    {
        /// <summary>
        /// Shows a message box owned by a window.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return MessageBox.Show(owner, text, caption, button, image);
        }

        /// <summary>
        /// Shows a message box owned by a window, with a default answer.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(owner, text, caption, button, image, defaultResult);
        }

        /// <summary>
        /// Shows a message box.
        /// </summary>
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return MessageBox.Show(text, caption, button, image);
        }
    }
}
