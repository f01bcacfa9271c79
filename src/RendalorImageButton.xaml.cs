/*
 * Shows an image that acts as a button. The image shrinks to 90% while the left mouse button is
 * held on it and returns to full size on release, which raises Click. ImageSource accepts a path
 * string, an Image element or an ImageSource, and coercion turns each into an ImageSource. Command
 * and CommandParameter are stored as dependency properties; Click is the only notification this
 * code raises.
 */
using Sperry.Utilities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Quabetro.Visualization
{
    public partial class RendalorImageButton : UserControl
    {
        public delegate void ClickHandler(object sender, EventArgs e);

        #region Dependency properties

        #region Command

        /// <summary>
        /// The default Command is one shared RoutedCommand instance for every RendalorImageButton, since
        /// metadata defaults are created once per property registration.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(RendalorImageButton), new FrameworkPropertyMetadata(new RoutedCommand("ImageCommand", typeof(RendalorImageButton))));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        #endregion Command

        #region CommandParameter

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(RendalorImageButton), new FrameworkPropertyMetadata(null));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #endregion CommandParameter

        #region ImageSource

        /// <summary>
        /// No default is given, so the value is null until set; every assigned value passes through
        /// ImageSourceCoerceCallback.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(object), typeof(RendalorImageButton), new FrameworkPropertyMetadata(ImageSourceCallBack, ImageSourceCoerceCallback));

        public object ImageSource
        {
            get { return GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        private static void ImageSourceCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Coerces a string into a BitmapImage built from its URI, or an Image element into its
        /// Source, and keeps an ImageSource as it is; any other value, including null or an Image
        /// with no Source, coerces to null.
        /// </summary>
        private static object ImageSourceCoerceCallback(DependencyObject obj, object o)
        {
            ImageSource imageSource = null;
            // The string is read as a relative or absolute URI through SperryUtils.ConstructUri
            // and loaded into a new BitmapImage.
            if (o is string) imageSource = new BitmapImage(SperryUtils.ConstructUri(o.ToString(), UriKind.RelativeOrAbsolute));
            else if (o is System.Windows.Controls.Image && ((System.Windows.Controls.Image)o).Source != null) imageSource = ((System.Windows.Controls.Image)o).Source;
            else if (o is ImageSource) imageSource = (ImageSource)o;

            return imageSource;
        }

        #endregion ImageSource

        #endregion Dependency properties

        #region Ctor

        public RendalorImageButton()
        {
            InitializeComponent();
        }

        #endregion Ctor

        #region Event handler

        public event EventHandler Click;

        /// <summary>
        /// Scales both axes to 0.9, so a 40x40 image draws at 36x36. A RenderTransform does not
        /// affect layout, so neighboring elements don't move.
        /// </summary>
        private void _image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ScaleTransform sTransformShrink = new ScaleTransform();
            sTransformShrink.ScaleX = 0.9;
            sTransformShrink.ScaleY = 0.9;
            _image.RenderTransform = sTransformShrink;
        }

        /// <summary>
        /// Restores full scale with a fresh transform.
        /// </summary>
        private void _image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ScaleTransform sTransformShrink = new ScaleTransform();
            sTransformShrink.ScaleX = 1.0;
            sTransformShrink.ScaleY = 1.0;
            _image.RenderTransform = sTransformShrink;
            // Click receives the mouse event args as its EventArgs, and nothing is raised when no
            // handler is attached.
            Click?.Invoke(this, e);
        }

        #endregion Event handler
    }
}
