// Stand-in for the maker's RSG.Editor.Controls.Wizard library (no registry serves it): a page.
using System;
using System.Windows;
using System.Windows.Controls;

namespace RSG.Editor.Controls.Wizard
{
    /// <summary>
    /// One page of a wizard: a header and its content.
    /// </summary>
    public class WizardPage : ContentControl
    {
        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(WizardPage));

        /// <summary>
        /// The page's title.
        /// </summary>
        public string Header
        {
            get { return (string)this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }
    }
}
