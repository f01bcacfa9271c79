/*
 * Shows a modal message dialog through static Show overloads that all forward to one full
 * overload. The shorter overloads fill in defaults: OK buttons, the Default image, a visible help
 * button, no title icon and a height of 0. The full overload builds a new dialog, binds a view
 * model to it, stores the requested height in a static field and blocks in ShowDialog. When the
 * window loads, its handler sizes it from that height or from its content and centers it over its
 * owner. After the dialog closes, the answer is read from the static ResultMessage property, so
 * the result must be stored there before the window closes.
 */
using System.Windows;
using System.Windows.Media;
using Quabetro.Visualization.Dialogs;

namespace Quabetro.Visualization.Dialogs
{
    /// <summary>
    /// Interaction logic for RendalorMessageBox.xaml
    /// </summary>
    public partial class RendalorMessageBox : ElnetoWindow
    {
        #region Constructor

        public RendalorMessageBox()
        {
            InitializeComponent();
            // Sizing and centering wait for Loaded because the content's desired size and the
            // window's actual size are only measured during layout, which runs before Loaded
            // fires.
            Loaded += RendalorMessageBox_Loaded;
        }

        /// <summary>
        /// Reads the static fields set by Show rather than this instance's own state; Show assigns
        /// _messageBox before calling ShowDialog, so here both refer to this dialog.
        /// </summary>
        void RendalorMessageBox_Loaded(object sender, RoutedEventArgs e)
        {
            // A height of 0, which every shorter Show overload passes, means size to content: the
            // grid's desired height plus 50, so a grid wanting 120 gives a window 170 high. Any
            // nonzero height is used as given.
            if (_messageBoxHeight != 0)
            {
                _messageBox.Height = _messageBoxHeight;
            }
            else
            {
                _messageBox.Height = grid.DesiredSize.Height + 50;
            }
            
            // Centering runs after the height is assigned and does nothing when Show gave the
            // window no owner.
            CenterOwner();
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Each overload is declared new, so it hides an inherited member named Show instead of
        /// overriding it.
        /// </summary>
        public new static RendalorMessageBoxResult Show(string message)
        {
            return RendalorMessageBox.Show(string.Empty, message, RendalorMessageBoxButtons.OK, RendalorMessageBoxImage.Default,
                Visibility.Visible, null, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message)
        {
           return RendalorMessageBox.Show(title, message, RendalorMessageBoxButtons.OK, RendalorMessageBoxImage.Default,
               Visibility.Visible, null, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, Visibility helpButtonVisibility)
        {
           return RendalorMessageBox.Show(title, message, RendalorMessageBoxButtons.OK, RendalorMessageBoxImage.Default,
               helpButtonVisibility, null, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, ImageSource iconTitle)
        {
            return RendalorMessageBox.Show(title, message, RendalorMessageBoxButtons.OK, RendalorMessageBoxImage.Default,
                Visibility.Visible, iconTitle, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, Visibility helpButtonVisibility, ImageSource iconTitle)
        {
            return RendalorMessageBox.Show(title, message, RendalorMessageBoxButtons.OK, RendalorMessageBoxImage.Default,
                helpButtonVisibility, iconTitle, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxButtons buttonOption)
        {
            return RendalorMessageBox.Show(title, message, buttonOption, RendalorMessageBoxImage.Default, Visibility.Visible, null, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxButtons buttonOption, Visibility helpButtonVisibility)
        {
            return RendalorMessageBox.Show(title, message, buttonOption, RendalorMessageBoxImage.Default, helpButtonVisibility, null, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxButtons buttonOption, ImageSource iconTitle)
        {
            return RendalorMessageBox.Show(title, message, buttonOption, RendalorMessageBoxImage.Default, Visibility.Visible, iconTitle, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxButtons buttonOption, Visibility helpButtonVisibility, ImageSource iconTitle)
        {
            return RendalorMessageBox.Show(title, message, buttonOption, RendalorMessageBoxImage.Default, helpButtonVisibility, iconTitle, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxImage image)
        {
            return RendalorMessageBox.Show(title, message, RendalorMessageBoxButtons.OK, image, Visibility.Visible, null, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxImage image, Visibility helpButtonVisibility)
        {
            return RendalorMessageBox.Show(title, message, RendalorMessageBoxButtons.OK, image, helpButtonVisibility, null, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxImage image, ImageSource iconTitle)
        {
            return RendalorMessageBox.Show(title, message, RendalorMessageBoxButtons.OK, image, Visibility.Visible, iconTitle, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxImage image, Visibility helpButtonVisibility, ImageSource iconTitle)
        {
            return RendalorMessageBox.Show(title, message, RendalorMessageBoxButtons.OK, image, helpButtonVisibility, iconTitle, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxButtons buttonOption, RendalorMessageBoxImage image)
        {
            return RendalorMessageBox.Show(title, message, buttonOption, image, Visibility.Visible, null, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxButtons buttonOption, RendalorMessageBoxImage image, Visibility helpButtonVisibility)
        {
            return RendalorMessageBox.Show(title, message, buttonOption, image, helpButtonVisibility, null, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxButtons buttonOption, RendalorMessageBoxImage image, ImageSource iconTitle)
        {
            return RendalorMessageBox.Show(title, message, buttonOption, image, Visibility.Visible, iconTitle, 0);
        }

        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxButtons buttonOption, RendalorMessageBoxImage image, Visibility helpButtonVisibility, ImageSource iconTitle)
        {
            return RendalorMessageBox.Show(title, message, buttonOption, image, helpButtonVisibility, iconTitle, 0);
        }

        /// <summary>
        /// Every call creates a fresh dialog and overwrites the static _messageBox and
        /// _messageBoxHeight, which the Loaded handler reads; the height also goes to the view
        /// model along with the dialog itself.
        /// </summary>
        public new static RendalorMessageBoxResult Show(string title, string message, RendalorMessageBoxButtons buttonOptions, RendalorMessageBoxImage image, Visibility helpButtonVisibility, ImageSource titleIcon, double height)
        {
            _messageBox = new RendalorMessageBox();

            RendalorMessageBoxViewModel partViewModel = new RendalorMessageBoxViewModel(_messageBox, title, message, buttonOptions, image, height, helpButtonVisibility, titleIcon);
            _messageBox.DataContext = partViewModel;

            _messageBoxHeight = height;

            // The main window becomes owner only if it exists and is active; otherwise the dialog
            // has no owner and CenterOwner leaves its position alone.
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsActive)
            {
                _messageBox.Owner = Application.Current.MainWindow; 
            }
            
            // ShowDialog blocks until the dialog closes, so the next line sees the final
            // ResultMessage.
            _messageBox.ShowDialog();

            // ResultMessage is static and is not reset here, so if nothing sets it during this
            // dialog, the value from an earlier call, or the default, is returned.
            _messageBox.Result = ResultMessage;

            return _messageBox.Result;
        }

        /// <summary>
        /// Centers the window on its owner using the owner's Top, Left, Height and Width and this
        /// window's actual size, clamping negative positions to 0. For example, owner Top 100 and
        /// Height 600 with ActualHeight 200 gives Top 300, while owner Left -50 and Width 400 with
        /// ActualWidth 500 gives -100, which is clamped to 0.
        /// </summary>
        private void CenterOwner()
        {
            if (Owner != null)
            {
                double posTop = Owner.Top + (Owner.Height - ActualHeight) / 2;
                double posLeft = Owner.Left + (Owner.Width - ActualWidth) / 2;

                this.Top = posTop < 0 ? 0 : posTop;
                this.Left = posLeft < 0 ? 0 : posLeft;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Shared by all dialogs; Show copies it into the instance's Result after the dialog
        /// closes.
        /// </summary>
        public static RendalorMessageBoxResult ResultMessage { get; set; }

        public RendalorMessageBoxResult Result { get; set; }

        #endregion

        #region Member Variables
        
        private static RendalorMessageBox _messageBox;
        private static double _messageBoxHeight;

        #endregion
    }
}
