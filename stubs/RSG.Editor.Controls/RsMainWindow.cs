// Stand-in for the maker's RSG.Editor.Controls library (no registry serves it): main window.
using System;
using System.Windows;

namespace RSG.Editor.Controls
{
    /// <summary>
    /// Base class of an application's main window.
    /// </summary>
    public class RsMainWindow : Window
    {
    }
}
