// Stand-in for the maker's RSG.Editor.Controls.Wizard library (no registry serves it): the wizard
// control.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RSG.Editor.Controls.Wizard
{
    /// <summary>
    /// Shows one page at a time under its header, with Back, Next, Finish and Cancel buttons that
    /// send NavigationCommands.PreviousPage, NavigationCommands.NextPage, ApplicationCommands.Save
    /// and ApplicationCommands.Close to the window.
    /// </summary>
    public class Wizard : ContentControl
    {
        #region Fields
        /// <summary>
        /// Private field for the <see cref="Pages"/> property.
        /// </summary>
        private readonly ObservableCollection<WizardPage> _pages = new ObservableCollection<WizardPage>();

        /// <summary>
        /// Private field for the <see cref="ActivePage"/> property.
        /// </summary>
        private WizardPage _activePage;

        /// <summary>
        /// Shows the active page's header.
        /// </summary>
        private readonly TextBlock _header = new TextBlock() { FontSize = 16, Margin = new Thickness(8) };

        /// <summary>
        /// Shows the active page.
        /// </summary>
        private readonly ContentPresenter _presenter = new ContentPresenter() { Margin = new Thickness(8) };

        /// <summary>
        /// The navigation buttons.
        /// </summary>
        private readonly Button _backButton = CreateButton("< _Back", NavigationCommands.PreviousPage);
        private readonly Button _nextButton = CreateButton("_Next >", NavigationCommands.NextPage);
        private readonly Button _finishButton = CreateButton("_Finish", ApplicationCommands.Save);
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Lays out the header, the page and the buttons.
        /// </summary>
        public Wizard()
        {
            // Pages are logical children, so they inherit the DataContext and the window's names.
            this._pages.CollectionChanged += this.OnPagesChanged;

            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(this._backButton);
            buttons.Children.Add(this._nextButton);
            buttons.Children.Add(this._finishButton);
            buttons.Children.Add(CreateButton("Cancel", ApplicationCommands.Close));

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(this._header, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(this._header);
            panel.Children.Add(buttons);
            panel.Children.Add(this._presenter);
            this.Content = panel;
        }
        #endregion // Constructor

        #region Events
        /// <summary>
        /// Raised before the active page changes; a handler may cancel the change.
        /// </summary>
        public event EventHandler<WizardPageChangingEventArgs> PageChanging;

        /// <summary>
        /// Raised after the active page changed.
        /// </summary>
        public event EventHandler<WizardPageChangedEventArgs> PageChanged;
        #endregion // Events

        #region Properties
        /// <summary>
        /// The wizard's pages, in order.
        /// </summary>
        public ObservableCollection<WizardPage> Pages
        {
            get { return this._pages; }
        }

        /// <summary>
        /// The page shown. Setting it raises PageChanging and, unless that is cancelled, shows the
        /// page and raises PageChanged.
        /// </summary>
        public WizardPage ActivePage
        {
            get { return this._activePage; }
            set
            {
                WizardPage fromPage = this._activePage;
                if (value == fromPage)
                {
                    return;
                }

                WizardPageChangingEventArgs changing = new WizardPageChangingEventArgs(fromPage, value);
                if (this.PageChanging != null)
                {
                    this.PageChanging(this, changing);
                }
                if (changing.Cancel)
                {
                    return;
                }

                this._activePage = value;
                int index = this._pages.IndexOf(value);
                this._header.Text = value.Header;
                this._presenter.Content = value;
                this._backButton.IsEnabled = index > 0;
                this._nextButton.IsEnabled = index < this._pages.Count - 1;
                this._finishButton.Visibility = index == this._pages.Count - 1 ? Visibility.Visible : Visibility.Collapsed;

                if (this.PageChanged != null)
                {
                    this.PageChanged(this, new WizardPageChangedEventArgs(fromPage, value));
                }
            }
        }

        /// <summary>
        /// The content and the pages.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get { return new object[] { this.Content }.Concat(this._pages).GetEnumerator(); }
        }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Moves to the next page, if there is one.
        /// </summary>
        public void NavigateNext()
        {
            int index = this._pages.IndexOf(this._activePage);
            if (index + 1 < this._pages.Count)
            {
                this.ActivePage = this._pages[index + 1];
            }
        }

        /// <summary>
        /// Moves to the previous page, if there is one.
        /// </summary>
        public void NavigatePrevious()
        {
            int index = this._pages.IndexOf(this._activePage);
            if (index > 0)
            {
                this.ActivePage = this._pages[index - 1];
            }
        }

        /// <summary>
        /// Makes added pages logical children.
        /// </summary>
        private void OnPagesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (WizardPage page in e.NewItems ?? new WizardPage[0])
            {
                this.AddLogicalChild(page);
            }
        }

        /// <summary>
        /// Creates a navigation button sending command.
        /// </summary>
        private static Button CreateButton(string text, ICommand command)
        {
            return new Button() { Content = text, Command = command, MinWidth = 75, Margin = new Thickness(8) };
        }
        #endregion // Methods
    }
}
