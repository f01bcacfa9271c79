/*
 * A base for wizard pages linked into a chain through Next and Previous. EnableNext, EnableCancel
 * and IsFinish each raise their own event when the value changes, so a hosting wizard can update
 * its buttons. OnUserUpdate raises UserUpdated, and the page's own handler then re-runs
 * ValidateForNextPage and stores the result in IsValid, which raises no event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabetro.Visualization
{
    public class RendalorWizardPageBase : UserControl
    {
        private RendalorWizardPageBase _next;
        private RendalorWizardPageBase _previous;
        private string _pageTitle = "";
        private bool _enableNext = false;
        private bool _enableCancel = false;
        private bool _isFinish = false;
        private bool _isValid = false;

        public RendalorWizardPageBase()
        {
            // Subscribed in the constructor, so on each UserUpdated this handler runs before any
            // handler added later and IsValid is already current for them.
            UserUpdated += RendalorWizardPageBase_ValidationUpdated;
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
            }
        }

        /// <summary>
        /// Raises EnableNextUpdated only on an actual change; setting true twice raises once.
        /// </summary>
        public bool EnableNext
        {
            get { return _enableNext; }
            set
            {
                if (_enableNext != value)
                {
                    _enableNext = value;
                    OnEnableNextUpdate(_enableNext);
                }
            }
        }

        public bool EnableCancel
        {
            get { return _enableCancel; }
            set
            {
                if (_enableCancel != value)
                {
                    _enableCancel = value;
                    OnEnableCancelUpdate(_enableCancel);
                }
            }
        }

        public bool IsFinish
        {
            get { return _isFinish; }
            set
            {
                if (_isFinish != value)
                {
                    _isFinish = value;
                    OnFinishUpdate(_isFinish);
                }
            }
        }

        /// <summary>
        /// Changes raise no event; a host has to read this value itself.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                }
            }
        }

        /// <summary>
        /// Setting Next does not set the other page's Previous; both links are assigned separately.
        /// </summary>
        public RendalorWizardPageBase Next
        {
            get { return _next; }
            set { _next = value; }
        }

        public RendalorWizardPageBase Previous
        {
            get { return _previous; }
            set { _previous = value; }
        }

        private void RendalorWizardPageBase_ValidationUpdated()
        {
            IsValid = ValidateForNextPage();
        }

        /// <summary>
        /// Default accepts every state; derived pages override it to check their input.
        /// </summary>
        public virtual bool ValidateForNextPage()
        {
            return true;
        }

        public delegate void UserUpdatedHandler();
        public event UserUpdatedHandler UserUpdated;
        /// <summary>
        /// Derived pages call this when user input changes, which triggers validation and informs
        /// any other UserUpdated subscribers.
        /// </summary>
        public void OnUserUpdate()
        {
            if (this.UserUpdated != null)
                this.UserUpdated();
        }

        public delegate void FinishUpdatedHandler(bool isFinish);
        public event FinishUpdatedHandler FinishUpdated;
        public void OnFinishUpdate(bool isFinish)
        {
            if (this.FinishUpdated != null)
                this.FinishUpdated(isFinish);
        }

        public delegate void EnableCanCelUpdatedHandler(bool enableCancel);
        public event EnableCanCelUpdatedHandler EnableCancelUpdated;
        public void OnEnableCancelUpdate(bool enableCancel)
        {
            if (this.EnableCancelUpdated != null)
                this.EnableCancelUpdated(enableCancel);
        }

        public delegate void EnableNextUpdatedHandler(bool enableNext);
        public event EnableNextUpdatedHandler EnableNextUpdated;
        public void OnEnableNextUpdate(bool enableNext)
        {
            if (this.EnableNextUpdated != null)
                this.EnableNextUpdated(enableNext);
        }
    }
}
