/*
 * A window that shows a UI element, either given directly or undocked from a Selector, and puts an
 * undocked item back into that Selector when the window really closes. Window_Closing is attached
 * once the window has loaded. It either hides the window, when HideWhenClosed is set, or detaches
 * the content and re-adds the item to its host. ForceClosing and owner_Closed clear the hide flag
 * so a close is not turned into a hide, and RemoveEventAndCloseSelf closes without returning the
 * item. A custom header provides dragging, minimizing and a maximize toggle that saves and
 * restores the window bounds itself.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Quabetro.Visualization
{
    public partial class RendalorUIContainer : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Bounds saved by Button_MaxClick when it enlarges the window and written back on the next
        /// click that restores it.
        /// </summary>
        private double _width;
        private double _height;
        private double _top;
        private double _left;
        
        public UIElement UndockedItem
        {
            get { return _undockedItem; }
        }

        private System.Windows.Media.LinearGradientBrush _ContainerBackground = new System.Windows.Media.LinearGradientBrush();

        /// <summary>
        /// Raises PropertyChanged on set so anything bound to this brush picks up the replacement.
        /// </summary>
        public System.Windows.Media.LinearGradientBrush ContainerBackground
        {
            get { return _ContainerBackground; }
            set { _ContainerBackground = value; OnPropertyChanged("ContainerBackground"); }
        }

        bool _hideWhenClosed = false;
        /// <summary>
        /// Write-only; read by Window_Closing to choose between hiding and really closing.
        /// </summary>
        public bool HideWhenClosed
        {
            set { _hideWhenClosed = value; }
        }
        public Visibility CloseButtonVisibility
        {
            get { return _btClose.Visibility; }
            set { _btClose.Visibility = value; }
        }
        public Visibility MaxButtonVisibility
        {
            get { return _btMax.Visibility; }
            set { _btMax.Visibility = value; }
        }
        public Visibility MinButtonVisibility
        {
            get { return _btMin.Visibility; }
            set { _btMin.Visibility = value; }
        }

        public Visibility HeaderVisibility
        {
            get { return _headerGrid.Visibility; }
            set { _headerGrid.Visibility = value; }
        }

        public ContentControl HostedContent
        {
            get { return _container; }
        }

        Selector _host;
        UIElement _undockedItem;

        /// <summary>
        /// True between a max click that enlarges the window and the next one that restores it.
        /// </summary>
        bool _enlarged = false;

        public RendalorUIContainer(UIElement content, string title)
        {
            InitializeComponent();
            // cannot bind
            _header.Content = Title = title;
            _container.Content = content;
        }

        /// <summary>
        /// A TabItem is wrapped in a new borderless, transparent TabControl so it keeps showing as
        /// a tab; any other element becomes the direct content. The original item is kept in
        /// _undockedItem so Window_Closing can hand it back to the host.
        /// </summary>
        public RendalorUIContainer(Selector host, UIElement undockedItem, string title)
        {
            InitializeComponent();
            _host = host;
            // cannot bind
            _header.Content = Title = title;

            if (undockedItem is TabItem)
            {
                TabControl tabCtrl = new TabControl();
                tabCtrl.BorderThickness = new Thickness(0);
                tabCtrl.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
                tabCtrl.Items.Add(undockedItem);
                _container.Content = tabCtrl;
            }
            else
            {
                _container.Content = undockedItem;
            }

            _undockedItem = undockedItem;
        }

        public void SetAutoCloseWhenOwnerIsClosed(Window owner)
        {
            // After this, closing the owner also closes this window for real, even when
            // HideWhenClosed is set.
            owner.Closed += new EventHandler(owner_Closed);
        }

        public void RemoveEventAndCloseSelf()
        {
            // The handler is removed first so the close that follows does not re-add the item to
            // its host.
            Closing -= Window_Closing;
            // Detaches the content from this window before closing, so the element no longer has
            // this window as its parent.
            if (_container.Content is TabControl)
                (_container.Content as TabControl).Items.Clear();
            else
                _container.Content = null;
            Close();
        }

        internal void ForceClosing()
        {
            _hideWhenClosed = false;
            Close();
        }
        /// <summary>
        /// On a real close the item must leave the inner TabControl or the content slot before it
        /// is added to _host, because a WPF element can have only one logical parent. If the host
        /// becomes non-empty with this item alone, the item is also selected. The handler then
        /// removes itself so a later close does not add the item twice.
        /// </summary>
        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_hideWhenClosed)
            {
                e.Cancel = true;
                this.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (_container.Content is TabControl)
                    (_container.Content as TabControl).Items.Clear();
                else
                    _container.Content = null;
                if (_host != null)
                {
                    _host.Items.Add(_undockedItem);
                    if (_host.Items.Count == 1)
                    {
                        _host.SelectedItem = _undockedItem;
                    }
                }
                Closing -= Window_Closing;
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // to fix OnClosing do not be called by alt + f4 sometimes.
            Closing += new System.ComponentModel.CancelEventHandler(Window_Closing);
        }

        protected override void OnStateChanged(EventArgs e)
        {
            // A maximize from any source, such as the system menu, is reverted to Normal while the
            // max button is collapsed.
            if (WindowState == WindowState.Maximized && MaxButtonVisibility == Visibility.Collapsed)
            {
                WindowState = WindowState.Normal;
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // disable F5
            if (e.Key == Key.F5) e.Handled = true;
        }

        private void owner_Closed(object sender, EventArgs e)
        {
            _hideWhenClosed = false;
            Close();
        }

        private void Header_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is down, so the current button state is
            // checked again.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void Button_CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Enlarging saves the bounds, turns off resizing and header dragging, and fills a screen;
        /// the next click undoes each of these.
        /// </summary>
        private void Button_MaxClick(object sender, RoutedEventArgs e)
        {
            if (_enlarged)
            {
                _enlarged = false;
                _header.MouseLeftButtonDown += Header_MouseLeftButtonDown;
                ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;
                this.Width = _width;
                this.Height = _height;
                this.Top = _top;
                this.Left = _left;
                this.Activate();

            }
            else
            {
                _enlarged = true;

                _header.MouseLeftButtonDown -= Header_MouseLeftButtonDown;

                ResizeMode = System.Windows.ResizeMode.NoResize;

                _width = this.Width;
                _height = this.Height;
                _top = Top;
                _left = Left;

                // Example: with a primary width of 1920 and Left at 2000 on a two-screen setup,
                // twoScreens is true, so Left becomes 1921 and the size is taken from
                // AllScreens[1]. With Left at 100, Left becomes 0, Width 1920, and Height is the
                // primary height minus 30.
                Boolean twoScreens = (_left - SystemParameters.PrimaryScreenWidth > 0 && System.Windows.Forms.Screen.AllScreens.Length > 1);

                Top = 0;
                Left = twoScreens ? SystemParameters.PrimaryScreenWidth + 1 : 0;
                Width = twoScreens ? System.Windows.Forms.Screen.AllScreens[1].Bounds.Size.Width : SystemParameters.PrimaryScreenWidth;
                Height = twoScreens ? System.Windows.Forms.Screen.AllScreens[1].Bounds.Size.Height : SystemParameters.PrimaryScreenHeight - 30;

                this.Activate();
            }
        }

        private void Button_MinClick(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void Label_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking the label toggles enlargement like the max button, but only while
            // that button is visible; the null event args are not used by Button_MaxClick.
            if (MaxButtonVisibility != System.Windows.Visibility.Collapsed)
            {
                Button_MaxClick(_btMax, null);
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        #endregion
    }
}
