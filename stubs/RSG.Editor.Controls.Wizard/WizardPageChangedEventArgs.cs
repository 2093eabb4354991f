// Stand-in for the maker's RSG.Editor.Controls.Wizard library (no registry serves it): the
// arguments of a wizard's page change.
using System;

namespace RSG.Editor.Controls.Wizard
{
    /// <summary>
    /// Arguments of a change of the active page.
    /// </summary>
    public class WizardPageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initialises the arguments with the pages left and shown.
        /// </summary>
        public WizardPageChangedEventArgs(WizardPage fromPage, WizardPage toPage)
        {
            this.FromPage = fromPage;
            this.ToPage = toPage;
        }

        /// <summary>
        /// The page left.
        /// </summary>
        public WizardPage FromPage { get; private set; }

        /// <summary>
        /// The page shown.
        /// </summary>
        public WizardPage ToPage { get; private set; }
    }

    /// <summary>
    /// Arguments of a coming change of the active page, which a handler can cancel.
    /// </summary>
    public class WizardPageChangingEventArgs : WizardPageChangedEventArgs
    {
        /// <summary>
        /// Initialises the arguments with the pages to leave and to show.
        /// </summary>
        public WizardPageChangingEventArgs(WizardPage fromPage, WizardPage toPage)
            : base(fromPage, toPage)
        {
        }

        /// <summary>
        /// Set to true to keep the current page.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
