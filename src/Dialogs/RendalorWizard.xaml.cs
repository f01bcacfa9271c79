using System;
using System.Windows.Controls;
using Quabetro.Visualization.Dialogs;

namespace Quabetro.Visualization.Dialogs
{
    /// <summary>
    /// Interaction logic for RendalorWizard.xaml
    /// </summary>
    public partial class RendalorWizard
    {
        #region Dependent property declaration
        /// <summary>
        /// Defaults to Visible, but Load collapses it for the first page.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PrevButtonVisibilityProperty =
            System.Windows.DependencyProperty.Register(nameof(PrevButtonVisibility), typeof(System.Windows.Visibility),
                typeof(RendalorWizard), new System.Windows.FrameworkPropertyMetadata(System.Windows.Visibility.Visible));


        /// <summary>
        /// Registered under the name EnableFinish, so XAML bindings must use EnableFinish rather
        /// than this field's name. Starts false until a page reports IsFinish.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsEnableFinishProperty =
            System.Windows.DependencyProperty.Register(nameof(EnableFinish), typeof(bool), typeof(RendalorWizard),
                new System.Windows.FrameworkPropertyMetadata(false));

        /// <summary>
        /// Cancel starts enabled and Next starts disabled, so nothing moves forward until a page
        /// enables Next.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsEnableCancelProperty =
            System.Windows.DependencyProperty.Register(nameof(EnableCancel), typeof(bool), typeof(RendalorWizard),
                new System.Windows.FrameworkPropertyMetadata(true));

        public static readonly System.Windows.DependencyProperty IsEnableNextProperty =
            System.Windows.DependencyProperty.Register(nameof(EnableNext), typeof(bool), typeof(RendalorWizard),
                new System.Windows.FrameworkPropertyMetadata(false));

        #endregion

        // this is for current Page
        private RendalorWizardPageBase _currentPage;
        // window which will show waiitng dialgo while loadign page
        private System.Windows.Window _owner;
        private string _pageTitle;
        public delegate void PageTitleChangeHandler(string title);
        public event PageTitleChangeHandler PageTitleUpdated;

        #region Dependency Properties
        /// <summary>
        /// Title of the current page
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                // Setting the same title raises no events, so handlers never see a duplicate
                // title.
                if (_pageTitle == value) return;
                _pageTitle = value;
                // PageTitleUpdated always fires before LoadPageUpdated for the same change.
                PageTitleUpdated?.Invoke(_pageTitle);
                OnLoadPage(_pageTitle);
            }
        }
        /// <summary>
        /// Property to show and hide Previous button based on status of the pages.
        /// </summary>
        public System.Windows.Visibility PrevButtonVisibility
        {
            get { return (System.Windows.Visibility) GetValue(PrevButtonVisibilityProperty); }
            set { SetValue(PrevButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Property to enable and disable Finish button based on status of pages.
        /// </summary>
        public bool EnableFinish
        {
            get { return (bool) GetValue(IsEnableFinishProperty); }
            set { SetValue(IsEnableFinishProperty, value); }
        }

        /// <summary>
        /// Property to enable and disable Cancel button based on status of pages.
        /// </summary>
        public bool EnableCancel
        {
            get { return (bool) GetValue(IsEnableCancelProperty); }
            set { SetValue(IsEnableCancelProperty, value); }
        }

        /// <summary>
        /// Property to enable and disable Next button based on status of pages.
        /// </summary>
        public bool EnableNext
        {
            get { return (bool) GetValue(IsEnableNextProperty); }
            set { SetValue(IsEnableNextProperty, value); }
        }


        /// <summary>
        /// Called when a page wants to set enable status of finish button
        /// </summary>
        /// <param name="isFinish"></param>
        private void SetEnableFinishButton(bool isFinish)
        {
            EnableFinish = isFinish;
        }

        /// <summary>
        /// Called when a page wants to set enable status of next button
        /// </summary>
        /// <param name="enableNext"></param>
        private void SetEnableNext(bool enableNext)
        {
            EnableNext = enableNext;
        }

        /// <summary>
        /// Called when a page wants to set enable status of cancel button
        /// </summary>
        /// <param name="enableCancel"></param>
        private void SetEnableCancel(bool enableCancel)
        {
            EnableCancel = enableCancel;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Method to Load function to load a page
        /// </summary>
        /// <param name="page"></param>
        /// <param name="owner"></param>
        public void Load(RendalorWizardPageBase page, System.Windows.Window owner)
        {
            // Stored so later waiting dialogs share this owner. Load must run first, because the
            // navigation and finish handlers use the owner and the current page it sets.
            _owner = owner;
            RendalorWaitingUtils.ShowWaitingDialog("Loading...", owner, new System.Threading.ThreadStart(() =>
            {
                // The title is set before the page becomes current, so title handlers still see
                // the old _currentPage.
                PageTitle = page.PageTitle;
                _currentPage = page;
                // These subscriptions let the page itself toggle the Finish, Cancel and Next
                // buttons while it is shown.
                page.FinishUpdated += SetEnableFinishButton;
                page.EnableCancelUpdated += SetEnableCancel;
                page.EnableNextUpdated += SetEnableNext;
                // The page's own states are copied in once, because its events only report later
                // changes.
                EnableNext = page.EnableNext;
                EnableCancel = page.EnableCancel;
                SetEnableFinishButton(page.IsFinish);
                // The first page has no predecessor, so Previous is hidden.
                PrevButtonVisibility = System.Windows.Visibility.Collapsed;
                grid.Children.Add(page);
            }));
        }


        /// <summary>
        ///  Validates the current page and moves to the next one, showing the previous button
        /// </summary>
        /// <param name="rendalorNextButtonClicked">Called with the current page before moving on</param>
        public void GetRendalorNextPage(Action<RendalorWizardPageBase> rendalorNextButtonClicked)
        {
            // validate
            RendalorWaitingUtils.ShowWaitingDialog("Validating current Page", _owner,
                new System.Threading.ThreadStart(() => { _currentPage.IsValid = _currentPage.ValidateForNextPage(); }));

            // The next page is loaded only when the validation just run accepted the current page.
            if (_currentPage.IsValid)
            {
                RendalorWaitingUtils.ShowWaitingDialog("Loading Next Page", _owner,
                    new System.Threading.ThreadStart(() =>
                    {
                        // The host callback gets the page being left, before the grid is cleared
                        // and the page changes.
                        rendalorNextButtonClicked(_currentPage);
                        if (_currentPage.Next != null)
                        {
                            grid.Children.Clear();
                            // The back link is set here, so Previous can return along the path
                            // actually taken. The page left stops driving the buttons.
                            _currentPage.Next.Previous = _currentPage;
                            _currentPage.FinishUpdated -= SetEnableFinishButton;
                            _currentPage.EnableCancelUpdated -= SetEnableCancel;
                            _currentPage.EnableNextUpdated -= SetEnableNext;
                            _currentPage = _currentPage.Next;
                            PageTitle = _currentPage.PageTitle;
                            _currentPage.FinishUpdated += SetEnableFinishButton;
                            _currentPage.EnableCancelUpdated += SetEnableCancel;
                            _currentPage.EnableNextUpdated += SetEnableNext;
                            EnableNext = _currentPage.EnableNext;
                            EnableCancel = _currentPage.EnableCancel;
                            grid.Children.Add(_currentPage);
                            SetEnableFinishButton(_currentPage.IsFinish);
                        }
                        else
                        {
                            // At the end of the chain Next is disabled and the current page stays
                            // the same.
                            EnableNext = false;
                        }

                        // After a successful step there is always a page behind, so Previous is
                        // shown.
                        if (_currentPage != null) PrevButtonVisibility = System.Windows.Visibility.Visible;
                    }));
            }
        }



        private void RendalorPreviousButton_Click(object sender, EventArgs e)
        {
            RendalorWaitingUtils.ShowWaitingDialog("Loading Previous Page", _owner,
                new System.Threading.ThreadStart(() =>
                {
                    // On the first page the current page stays shown.
                    if (_currentPage.Previous != null)
                    {
                        grid.Children.Clear();
                        // The page left stops driving the buttons.
                        _currentPage.FinishUpdated -= SetEnableFinishButton;
                        _currentPage.EnableCancelUpdated -= SetEnableCancel;
                        _currentPage.EnableNextUpdated -= SetEnableNext;
                        _currentPage = _currentPage.Previous;
                        PageTitle = _currentPage.PageTitle;
                        _currentPage.FinishUpdated += SetEnableFinishButton;
                        _currentPage.EnableCancelUpdated += SetEnableCancel;
                        _currentPage.EnableNextUpdated += SetEnableNext;
                        EnableNext = _currentPage.EnableNext;
                        EnableCancel = _currentPage.EnableCancel;
                        grid.Children.Add(_currentPage);
                        SetEnableFinishButton(_currentPage.IsFinish);
                    }

                    // Previous is hidden again once the first page is reached.
                    if (_currentPage.Previous == null) PrevButtonVisibility = System.Windows.Visibility.Collapsed;
                }));
        }

        private void RendalorFinishButton_Click(object sender, EventArgs e)
        {
            RendalorWaitingUtils.ShowWaitingDialog("Finishing Wizard", _owner,
                new System.Threading.ThreadStart(() =>
                {
                    // Finish runs the same validation as Next. FinishButtonClickUpdated is raised
                    // only if that passes.
                    _currentPage.IsValid = _currentPage.ValidateForNextPage();
                    if (_currentPage.IsValid)
                    {
                        OnFinishButtonClick(_currentPage);
                    }
                }));
        }

        private void rendalorCancel_Click(object sender, EventArgs e)
        {
            // Cancel skips validation and only reports the current page to listeners.
            OnCancelButtonClick(_currentPage);
        }

        private void rendalorNext_Click(object sender, EventArgs e)
        {
            // The Next button only raises the event. A listener is expected to call
            // GetRendalorNextPage to validate and move on.
            OnNextButtonClick(_currentPage);
        }



        public RendalorWizard()
        {
            InitializeComponent();
        }


        public delegate void LoadPageHanlder(string currentPageTitle);
        public event LoadPageHanlder LoadPageUpdated;


        /// <summary>
        /// Raised from the PageTitle setter each time the title actually changes.
        /// </summary>
        public void OnLoadPage(string currentPageTitle)
        {
            LoadPageUpdated?.Invoke(currentPageTitle);
        }



        public delegate void NextButtonClickHandler(RendalorWizardPageBase currentPage);

        public event NextButtonClickHandler NextButtonClickUpdated;

        public void OnNextButtonClick(RendalorWizardPageBase currentPage)
        {
            NextButtonClickUpdated?.Invoke(currentPage);
        }
        public delegate void FinishButtonClickHandler(RendalorWizardPageBase currentPage);

        public event FinishButtonClickHandler FinishButtonClickUpdated;

        public void OnFinishButtonClick(RendalorWizardPageBase currentPage)
        {
            FinishButtonClickUpdated?.Invoke(currentPage);
        }
        public delegate void CancelButtonClickHandler(RendalorWizardPageBase currentPage);

        public event CancelButtonClickHandler CancelButtonClickUpdated;

        public void OnCancelButtonClick(RendalorWizardPageBase currentPage)
        {
            CancelButtonClickUpdated?.Invoke(currentPage);
        }


        #endregion
    }
}
