namespace Quabetro.Visualization
{
    using System.Windows;
    using System.Windows.Media;
    using Sperry.Utilities;
    using System;
    using System.ComponentModel;
    using System.Windows.Media.Imaging;
    using Quabetro.Visualization.Dialogs;

    /// <summary>
    /// ViewModel for RendalorMessageBox
    /// </summary>
    public class RendalorMessageBoxViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The RENDALOR message box
        /// </summary>
        private readonly RendalorMessageBox _view;

        /// <summary>
        /// The title
        /// </summary>
        private string _title;

        /// <summary>
        /// The help button title
        /// </summary>
        private Visibility _helpButtonTitle;

        /// <summary>
        /// The title icon
        /// </summary>
        private ImageSource _titleIcon;

        /// <summary>
        /// The message
        /// </summary>
        private string _message;

        /// <summary>
        /// The message image source
        /// </summary>
        private ImageSource _messageImageSource;

        /// <summary>
        /// The yes no visibility
        /// </summary>
        private Visibility _yesNoVisibility;

        /// <summary>
        /// The OK visibility
        /// </summary>
        private Visibility _okVisibility;

        /// <summary>
        /// The cancel visibility
        /// </summary>
        private Visibility _cancelVisibility;

        /// <summary>
        /// The close visibility
        /// </summary>
        private Visibility _closeVisibility;

        /// <summary>
        /// The height
        /// </summary>
        private double _height;

        /// <summary>
        /// Notifies the message box of Property changes.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so a subscriber removing itself between the
            // null check and the call cannot cause a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return this._title; }
            set
            {
                // Raising the event only on a real change avoids redundant binding refreshes; the
                // string comparison is by value.
                if (this._title != value)
                {
                    this._title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Gets or sets the help button title.
        /// </summary>
        /// <value>The help button title.</value>
        public Visibility HelpButtonTitle
        {
            get { return this._helpButtonTitle; }
            set
            {
                if (this._helpButtonTitle != value)
                {
                    this._helpButtonTitle = value;
                    this.OnPropertyChanged("HelpButtonTitle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the title icon.
        /// </summary>
        /// <value>The title icon.</value>
        public ImageSource TitleIcon
        {
            get
            {
                return this._titleIcon;
            }

            // Unlike the other setters this one has no equality check, so assigning the same image
            // still raises a change notification.
            set
            {
                this._titleIcon = value;
                this.OnPropertyChanged("TitleIcon");
            }
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get
            {
                return this._message;
            }

            set
            {
                if (this._message != value)
                {
                    this._message = value;
                    this.OnPropertyChanged("Message");
                }
            }
        }

        /// <summary>
        /// Gets or sets the message image source.
        /// </summary>
        /// <value>The message image source.</value>
        public ImageSource MessageImageSource
        {
            get
            {
                return this._messageImageSource;
            }

            // No equality check here either, so every assignment notifies the view even when the
            // image is unchanged.
            set
            {
                this._messageImageSource = value;
                this.OnPropertyChanged("MessageImageSource");
            }
        }

        /// <summary>
        /// Gets or sets the yes no visibility.
        /// </summary>
        /// <value>The yes no visibility.</value>
        public Visibility YesNoVisibility
        {
            get { return this._yesNoVisibility; }
            set
            {
                if (this._yesNoVisibility != value)
                {
                    this._yesNoVisibility = value;
                    this.OnPropertyChanged("YesNoVisibility");
                }
            }
        }

        /// <summary>
        /// Gets or sets the OK visibility.
        /// </summary>
        /// <value>The OK visibility.</value>
        public Visibility OkVisibility
        {
            get { return this._okVisibility; }
            set
            {
                if (this._okVisibility != value)
                {
                    this._okVisibility = value;
                    this.OnPropertyChanged("OkVisibility");
                }
            }
        }

        /// <summary>
        /// Gets or sets the cancel visibility.
        /// </summary>
        /// <value>The cancel visibility.</value>
        public Visibility CancelVisibility
        {
            get { return this._cancelVisibility; }
            set
            {
                if (this._cancelVisibility != value)
                {
                    this._cancelVisibility = value;
                    this.OnPropertyChanged("CancelVisibility");
                }
            }
        }

        /// <summary>
        /// Gets or sets the close visibility.
        /// </summary>
        /// <value>The close visibility.</value>
        public Visibility CloseVisibility
        {
            get { return this._closeVisibility; }
            set
            {
                if (this._closeVisibility != value)
                {
                    this._closeVisibility = value;
                    this.OnPropertyChanged("CloseVisibility");
                }
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public double MessageBoxHeight
        {
            get
            {
                return this._height;
            }

            // Exact double comparison is used, so values that differ only by rounding still count
            // as a change and notify.
            set
            {
                if (this._height != value)
                {
                    this._height = value;
                    this.OnPropertyChanged("MessageBoxHeight");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RendalorMessageBoxViewModel"/> class.
        /// </summary>
        /// <param name="view">The RENDALOR message box.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="buttonOption">The button option.</param>
        /// <param name="image">The image.</param>
        /// <param name="messageBoxHeight">Height of the message box.</param>
        /// <param name="helpButtonVisibility">The help button visibility.</param>
        /// <param name="titleIcon">The title icon.</param>
        public RendalorMessageBoxViewModel(RendalorMessageBox view, string title, string message, RendalorMessageBoxButtons buttonOption, RendalorMessageBoxImage image, double messageBoxHeight, Visibility helpButtonVisibility, ImageSource titleIcon)
        {
            // The view reference is stored but not used by any member shown here.
            this._view = view;
            this.Message = message;
            this.HelpButtonTitle = helpButtonVisibility;
            this.TitleIcon = titleIcon;
            this.Title = title;
            // Button visibility must be set after construction defaults are in place, because the
            // switch only hides buttons and never sets any to Visible.
            this.SetButtonVisibility(buttonOption);
            // Image source and height are set after the buttons; none of these steps depend on one
            // another, so the order here is not significant.
            this.SetImageSource(image);
            this.MessageBoxHeight = messageBoxHeight;
        }

        /// <summary>
        /// Sets the image source.
        /// </summary>
        /// <param name="image">The image.</param>
        private void SetImageSource(RendalorMessageBoxImage image)
        {
            // This initial value is always overwritten by the switch, whose default case assigns
            // the same path.
            var uriString = "/SolleNix;component/Images/Default.png";

            // Any image value not listed, including values cast from out-of-range integers, falls
            // back to the default picture.
            switch (image)
            {
                case RendalorMessageBoxImage.Alert:
                    uriString = "/SolleNix;component/Images/Alert.png";
                    break;
                case RendalorMessageBoxImage.Error:
                    uriString = "/SolleNix;component/Images/Error.png";
                    break;
                case RendalorMessageBoxImage.OK:
                    uriString = "/SolleNix;component/Images/checkmark.png";
                    break;
                case RendalorMessageBoxImage.Question:
                    uriString = "/SolleNix;component/Images/Question.png";
                    break;
                default:
                    uriString = "/SolleNix;component/Images/Default.png";
                    break;
            }

            // Pack-style component paths like these are resolved against the SolleNix assembly, so
            // the image files must be built into it as resources.
            Uri uri = SperryUtils.ConstructUri(uriString, UriKind.RelativeOrAbsolute);
            // The bitmap is created from the URI at this point, so an invalid path surfaces when
            // the image is loaded rather than when the string is chosen.
            this.MessageImageSource = new BitmapImage(uri);
        }

        /// <summary>
        /// Sets the button visibility.
        /// </summary>
        /// <param name="buttonOption">The button option.</param>
        private void SetButtonVisibility(RendalorMessageBoxButtons buttonOption)
        {
            // Every Visibility field starts at its default, Visible, so each case only hides the
            // buttons that option does not need. For example, OK hides Close, Cancel and Yes/No,
            // leaving only OK shown.
            switch (buttonOption)
            {
                case RendalorMessageBoxButtons.YesNo:
                    // Hidden keeps the layout space of the button, unlike Collapsed, so the
                    // remaining buttons keep their positions.
                    this.CloseVisibility = this.CancelVisibility = this.OkVisibility = Visibility.Hidden;
                    break;
                case RendalorMessageBoxButtons.YesNoCancel:
                    this.CloseVisibility = this.OkVisibility = Visibility.Hidden;
                    break;
                case RendalorMessageBoxButtons.OK:
                    this.CloseVisibility = this.CancelVisibility = this.YesNoVisibility = Visibility.Hidden;
                    break;
                case RendalorMessageBoxButtons.OKClose:
                    this.CancelVisibility = this.YesNoVisibility = Visibility.Hidden;
                    break;
                case RendalorMessageBoxButtons.OKCancel:
                    this.YesNoVisibility = this.CloseVisibility = Visibility.Hidden;
                    break;
                // Any option not listed leaves only the Close button visible.
                default:
                    this.YesNoVisibility = this.CancelVisibility = this.OkVisibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
