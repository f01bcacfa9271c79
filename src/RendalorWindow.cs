namespace Quabetro.Visualization
{
    using Quabetro.Visualization.Dialogs;
    using Microsoft.Win32;
    using Sperry.Utilities;
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using Media = System.Windows.Media;

    /// <summary>
    /// Rendalor custom window.
    /// </summary>
    public class RendalorWindow : Window
    {
        #region Private fields
        /// <summary>
        /// Shared by every RendalorWindow, so each new instance overwrites the minimum size that
        /// WindowProc applies to all windows.
        /// </summary>
        private static double m_nMinHeight = 0;
        private static double m_nMinWidth = 0;
        private Control _customFrame;
        private Point _ptCursorOffset = new Point(0, 0);
        private MenuItem _restoreMenuItem, _maximizeMenuItem, _closeMenuItem, _minimizeMenuItem;
        private FrameworkElement _sizingBorderLeft, _sizingBorderTopLeft, _sizingBorderTop, _sizingBorderTopRight, _sizingBorderRight,
            _sizingBorderBottomRight, _sizingBorderBottom, _sizingBorderBottomLeft;
        #endregion

        #region Static fields
        /// <summary>
        /// Defines a dependency property for use as the HelpButton property
        /// </summary>
        public static readonly DependencyProperty HelpButtonProperty =
            DependencyProperty.Register("HelpButton", typeof(Visibility), typeof(RendalorWindow),
                new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The minimun button property
        /// </summary>
        public static readonly DependencyProperty MinButtonProperty =
            DependencyProperty.Register("MinButton", typeof(Visibility), typeof(RendalorWindow),
                new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The maximum button property
        /// </summary>
        public static readonly DependencyProperty MaxButtonProperty =
            DependencyProperty.Register("MaxButton", typeof(Visibility), typeof(RendalorWindow),
                new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The close button property
        /// </summary>
        public static readonly DependencyProperty CloseButtonProperty =
            DependencyProperty.Register("CloseButton", typeof(Visibility), typeof(RendalorWindow),
                new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The rendalor image property
        /// </summary>
        public static readonly DependencyProperty RendalorImageProperty =
            DependencyProperty.Register("RendalorImage", typeof(Visibility), typeof(RendalorWindow),
                new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The rendalor image source property
        /// </summary>
        public static readonly DependencyProperty RendalorImageSourceProperty =
            DependencyProperty.Register("RendalorImageSource", typeof(Media.ImageSource), typeof(RendalorWindow),
                new FrameworkPropertyMetadata((Media.ImageSource)null));

        /// <summary>
        /// The skin registry key
        /// </summary>
        private static readonly string SKIN_REGISTRY_KEY = "SolleNixSkin";

        /// <summary>
        /// The skin option
        /// </summary>
        private static string _skinOption = "";

        /// <summary>
        /// skin registry path
        /// </summary>
        private static string SKIN_REGISTRY_PATH => SperryUtils.ProductRegistryBasePath + "\\" + SKIN_REGISTRY_KEY;
        #endregion

        #region Events
        /// <summary>
        /// Delegate informing handlers that the help button has been selected.
        /// </summary>
        public delegate void HelpCommandHandler();

        /// <summary>
        /// Called when help command has been updated (e.g., user hit the help button).
        /// </summary>
        public event HelpCommandHandler HelpCommandUpdated;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the visibility of the Help button. 
        /// </summary>
        /// <value>
        /// The help button.
        /// </value>
        public Visibility HelpButton
        {
            get { return (Visibility)base.GetValue(HelpButtonProperty); }
            set { base.SetValue(HelpButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [minimum button].
        /// </summary>
        /// <value>
        /// The minimum button.
        /// </value>
        public Visibility MinButton
        {
            get { return (Visibility)base.GetValue(MinButtonProperty); }
            set { base.SetValue(MinButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [maximum button].
        /// </summary>
        /// <value>
        /// The maximum button.
        /// </value>
        public Visibility MaxButton
        {
            get { return (Visibility)base.GetValue(MaxButtonProperty); }
            set { base.SetValue(MaxButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [close button].
        /// </summary>
        /// <value>
        /// The close button.
        /// </value>
        public Visibility CloseButton
        {
            get { return (Visibility)base.GetValue(CloseButtonProperty); }
            set { base.SetValue(CloseButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets the rendalor image visibility.
        /// </summary>
        /// <value>
        /// The rendalor image visibility.
        /// </value>
        public Visibility RendalorImage
        {
            get { return (Visibility)base.GetValue(RendalorImageProperty); }
            set { base.SetValue(RendalorImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the rendalor image source.
        /// </summary>
        /// <value>
        /// The rendalor image source.
        /// </value>
        public Media.ImageSource RendalorImageSource
        {
            get { return (Media.ImageSource)base.GetValue(RendalorImageSourceProperty); }
            set { base.SetValue(RendalorImageSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the skin option.
        /// </summary>
        /// <value>
        /// The skin option.
        /// </value>
        public static string SkinOption
        {
            get
            {
                return _skinOption;
            }

            set
            {
                if (_skinOption != value)
                {
                    _skinOption = value;
                    RendalorWindow_SkinChangedUpdated(_skinOption);
                }
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RendalorWindow"/> class.
        /// </summary>
        public RendalorWindow()
        {
            // Each window starts with this image; callers may replace it through RendalorImageSource.
            string imageUri = "/SolleNix;component/Images/Rendalor_red_trans.png";
            RendalorImageSource = new BitmapImage(SperryUtils.ConstructUri(imageUri, UriKind.RelativeOrAbsolute));

            HelpCommandUpdated += new RendalorWindow.HelpCommandHandler(RendalorWindow_HelpCommandUpdated);
            // Ties the default style key to RendalorWindow, so the theme style in generic.xaml applies
            // to this class and its subclasses unless they override the key themselves.
            var metaData = FrameworkElement.DefaultStyleKeyProperty.GetMetadata(typeof(RendalorWindow));
            if (!(metaData != null && (metaData.DefaultValue.ToString() == "Quabetro.Visualization.RendalorWindow")))
            {
                if (metaData.DefaultValue.GetType() != typeof(RendalorWindow))
                {
                    FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RendalorWindow), new FrameworkPropertyMetadata(typeof(RendalorWindow)));
                }
            }

            // The window handle exists only after SourceInitialized, so the message hook cannot be
            // installed any earlier.
            this.SourceInitialized += new EventHandler(win_SourceInitialized);
            // Reads the stored skin, or writes a default first. The value is static, so it is
            // applied only when it differs from the current skin.
            SkinOption = GetRegistrySkin();
            // Only one registry monitor should run per process; every later window reuses the skin
            // it reports through the static SkinOption.
            if (RegistryMonitor.Thread == null)
            {
                RegistryKey keyToMonitor;
                // Read access is enough to watch the key. If the key is missing, no monitor
                // starts and skin changes made by other processes go unnoticed.
                keyToMonitor = Registry.LocalMachine.OpenSubKey(SKIN_REGISTRY_PATH);
                if (keyToMonitor != null)
                {
                    RegistryMonitor monitor = new RegistryMonitor(keyToMonitor);
                    monitor.RegChanged += new EventHandler(monitor_RegChanged);
                    monitor.Start();
                }
            }

            // Captures the size limits in force when the constructor runs, before XAML or callers
            // set them on this instance.
            m_nMinHeight = MinHeight;
            m_nMinWidth = MinWidth;
        }

        /// <summary>
        /// Raised by the monitor whenever the watched key changes. Re-reading the value also
        /// replaces anything other than the two known skins with the default.
        /// </summary>
        private void monitor_RegChanged(object sender, EventArgs e)
        {
            SkinOption = GetRegistrySkin();
        }

        /// <summary>
        /// Rises the event when help command has been updated.
        /// </summary>
        public void OnHelpCommand()
        {
            // Only the constructor subscribes to this event by default, so it always calls the
            // overridable RendalorWindow_HelpCommandUpdated.
            if (HelpCommandUpdated != null)
            {
                HelpCommandUpdated();
            }
        }

        /// <summary>
        /// Empty or blank names are ignored. The ".xaml" suffix is optional, so "Midnight" and
        /// "Midnight.xaml" both load /SolleNix;component/Skins/Midnight.xaml.
        /// </summary>
        private static void RendalorWindow_SkinChangedUpdated(string skin)
        {
            if (skin.Trim() != "")
            {
                if (skin.EndsWith(".xaml"))
                    SetSkin(Application.LoadComponent(SperryUtils.ConstructUri(@"/SolleNix;component/Skins/" + skin, UriKind.Relative)) as ResourceDictionary);
                else
                    SetSkin(Application.LoadComponent(SperryUtils.ConstructUri(@"/SolleNix;component/Skins/" + skin + ".xaml", UriKind.Relative)) as ResourceDictionary);
            }
        }

        /// <summary>
        /// Each call adds new dictionaries to the application resources. Later entries take
        /// precedence in lookups, so the most recent skin wins. Any load failure leaves the
        /// resources as they were before the failing step.
        /// </summary>
        private static void SetSkin(ResourceDictionary skin)
        {
            try
            {
                ResourceDictionary controlStyleIndependentResource = Application.LoadComponent(SperryUtils.ConstructUri(@"/SolleNix;component/ApplicationResources/ControlsStyle.xaml", UriKind.Relative)) as ResourceDictionary;
                ResourceDictionary mergedGeneric = Application.LoadComponent(SperryUtils.ConstructUri("/SolleNix;component/Themes/generic.xaml", UriKind.Relative)) as ResourceDictionary;

                if (controlStyleIndependentResource != null && mergedGeneric != null)
                {
                    // The control styles that do not depend on the skin go in first, so the
                    // skinned dictionaries added after them take precedence.
                    Application.Current.Resources.MergedDictionaries.Add(controlStyleIndependentResource);
                    for (int i = 0; i < mergedGeneric.MergedDictionaries.Count; i++)
                    {
                        // Each dictionary merged into generic.xaml is reloaded as a fresh copy, so
                        // the skin can be merged beneath it without touching the shared theme
                        // instance.
                        string genericSource = mergedGeneric.MergedDictionaries[i].Source.ToString();
                        ResourceDictionary newControlStyle = Application.LoadComponent(SperryUtils.ConstructUri(genericSource, UriKind.Relative)) as ResourceDictionary;
                        // Merging the skin inside each style dictionary lets that dictionary's
                        // resource references resolve against the skin's colours.
                        newControlStyle.MergedDictionaries.Add(skin);
                        Application.Current.Resources.MergedDictionaries.Add(newControlStyle);
                    }
                }
            }
            catch (Exception)
            {
                // Avoid crash on missing dependency resources
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // These bindings are added each time the template is applied. The message box commands
            // close this window after recording the result on RendalorMessageBox.
            this.CommandBindings.Add(new CommandBinding(RendalorWindowCommands.MinimizeWindow, OnCommand));
            this.CommandBindings.Add(new CommandBinding(RendalorWindowCommands.MaximizeWindow, OnCommand));
            this.CommandBindings.Add(new CommandBinding(RendalorWindowCommands.OKRendalorMessageBox, OnCommand));
            this.CommandBindings.Add(new CommandBinding(RendalorWindowCommands.YesRendalorMessageBox, OnCommand));
            this.CommandBindings.Add(new CommandBinding(RendalorWindowCommands.NoRendalorMessageBox, OnCommand));
            this.CommandBindings.Add(new CommandBinding(RendalorWindowCommands.CancelRendalorMessageBox, OnCommand));
            this.CommandBindings.Add(new CommandBinding(RendalorWindowCommands.CloseRendalorMessageBox, OnCommand));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, OnCommand));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, OnCommand));

            // A template without PART_CustomFrame gets no custom frame styling, title bar
            // behaviour or resize borders.
            _customFrame = this.Template.FindName("PART_CustomFrame", this) as Control;
            if (_customFrame != null)
                UpdateFrameSettings();
        }

        /// <summary>
        /// Updates the frame settings.
        /// </summary>
        private void UpdateFrameSettings()
        {
            // The style is looked up under a component key owned by RendalorWindow, so the theme
            // dictionary must define it with that exact key.
            var style = this.TryFindResource(new ComponentResourceKey(typeof(RendalorWindow), "RendalorWindowStyle")) as
                Style;
            // The frame's own template parts exist only after this style is applied and the frame
            // is laid out, which is why part lookup is deferred.
            _customFrame.Style = style;

            //delay buttons handling till frame is loaded
            new Thread(new ThreadStart(() => { UpdateFrameBehavior(); })).Start();
        }

        /// <summary>
        /// Updates the frame behavior.
        /// </summary>
        private void UpdateFrameBehavior()
        {
            // ContextIdle runs after layout and rendering, so the frame template is already
            // applied when its parts are searched. The work runs back on the UI thread because it
            // touches WPF elements.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new ThreadStart(() =>
            {
                // If there is no title bar, the window loses the menu, drag, double-click and icon
                // behaviour, but resize borders are still wired below.
                var titleBar = _customFrame.Template.FindName("PART_TitleBar", _customFrame) as FrameworkElement;
                //assert for titlebar to be there
                if (titleBar != null)
                {
                    //make refs to needed elements
                    ContextMenu titleCommand = titleBar.FindName("_titleCommand") as ContextMenu;
                    // These four items must exist in the title bar template; the lines below
                    // dereference them without checks.
                    _restoreMenuItem = titleBar.FindName("_restore") as MenuItem;
                    _maximizeMenuItem = titleBar.FindName("_maximize") as MenuItem;
                    _minimizeMenuItem = titleBar.FindName("_minimize") as MenuItem;
                    _closeMenuItem = titleBar.FindName("_close") as MenuItem;

                    //set default state
                    _restoreMenuItem.IsEnabled = false;
                    // The menu starts in the state for a normal window. The maximize, minimize and
                    // close items then follow the matching button visibility through bindings.
                    _maximizeMenuItem.IsEnabled = true;

                    //bind titlecommand menu items to this window commands
                    _closeMenuItem.SetBinding(MenuItem.IsEnabledProperty, new Binding("CloseButton")
                    {
                        Source = this,
                        Converter = new VisibilityToBoolConverter()
                    });

                    // While the minimize button is hidden, the menu item is disabled, so both ways
                    // to minimize are blocked together.
                    _minimizeMenuItem.SetBinding(MenuItem.IsEnabledProperty, new Binding("MinButton")
                    {
                        Source = this,
                        Converter = new VisibilityToBoolConverter()
                    });

                    _maximizeMenuItem.SetBinding(MenuItem.IsEnabledProperty, new Binding("MaxButton")
                    {
                        Source = this,
                        Converter = new VisibilityToBoolConverter()
                    });

                    //cross-wire titlecommand events
                    _maximizeMenuItem.Click += new RoutedEventHandler(titleCommandMenuItem_Click);
                    // All four items share one handler, which tells them apart by header text.
                    _restoreMenuItem.Click += new RoutedEventHandler(titleCommandMenuItem_Click);
                    _closeMenuItem.Click += new RoutedEventHandler(titleCommandMenuItem_Click);
                    _minimizeMenuItem.Click += new RoutedEventHandler(titleCommandMenuItem_Click);

                    // This is checked only once, after load. The resize handler keeps the image
                    // visibility in step later on.
                    if (this.Width < 400)   // RendalorImage should not display when the width of the RendalorWindow is < 400 pixels.
                    {
                        this.RendalorImage = Visibility.Hidden;
                    }

                    //icon click opens the title command menu, double click closes the window
                    Image icon = titleBar.FindName("_icon") as Image;
                    // The click is marked handled so that the title bar handler below does not
                    // start a drag. A double click opens the menu and then closes the window.
                    icon.MouseLeftButtonDown += new MouseButtonEventHandler(
                        (object sender, MouseButtonEventArgs args) =>
                        {
                            args.Handled = true;
                            titleCommand.PlacementTarget = icon;
                            titleCommand.IsOpen = true;
                            if (args.ClickCount == 2)
                                this.Close();
                        });

                    //frame bar events handling 
                    titleBar.MouseLeftButtonDown += new MouseButtonEventHandler(
                        (object sender, MouseButtonEventArgs args) =>
                        {
                            //Downclick 
                            //2xClick -> maximize/unmaximize
                            if (args.ClickCount == 2)
                            {
                                //resizable check
                                if ((ResizeMode)GetValue(ResizeModeProperty) != ResizeMode.NoResize && MaxButton == Visibility.Visible)
                                {
                                    // Keeps the Restore and Maximize items opposite to each other,
                                    // matching the state being entered.
                                    if (this.WindowState == WindowState.Normal)
                                    {
                                        _restoreMenuItem.IsEnabled = true;
                                        _maximizeMenuItem.IsEnabled = false;
                                        this.WindowState = WindowState.Maximized;
                                    }
                                    else if (this.WindowState == WindowState.Maximized)
                                    {
                                        _restoreMenuItem.IsEnabled = false;
                                        _maximizeMenuItem.IsEnabled = true;
                                        this.WindowState = WindowState.Normal;
                                    }
                                }
                            }
                            //1xClick -> move
                            if (args.ButtonState == MouseButtonState.Pressed)
                                this.DragMove();
                        });
                }


                // Windows with NoResize get no border handlers, so their edges stay inert.
                if ((ResizeMode)GetValue(ResizeModeProperty) != ResizeMode.NoResize)
                {
                    //bind Path elements and setup sizing
                    _sizingBorderLeft = GetSizableBorder("PART_ResizeBorderLeft");
                    // Each call returns null when the template lacks that part. A null field then
                    // matches no segment in GetCursorOffset or PerformResize.
                    _sizingBorderTopLeft = GetSizableBorder("PART_ResizeBorderTopLeft");
                    _sizingBorderTop = GetSizableBorder("PART_ResizeBorderTop");
                    _sizingBorderTopRight = GetSizableBorder("PART_ResizeBorderTopRight");
                    _sizingBorderRight = GetSizableBorder("PART_ResizeBorderRight");
                    _sizingBorderBottomRight = GetSizableBorder("PART_ResizeBorderBottomRight");
                    _sizingBorderBottom = GetSizableBorder("PART_ResizeBorderBottom");
                    _sizingBorderBottomLeft = GetSizableBorder("PART_ResizeBorderBottomLeft");
                }
            }));
        }

        /// <summary>
        /// Titles the command menu item_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void titleCommandMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Find MenuItem which was the origin of Click event
            MenuItem originalMenuItem = e.OriginalSource as MenuItem;
            // The comparison uses the header text, so any header other than Maximize, Restore or
            // Minimize falls through to Close. Localised or renamed headers would all close the
            // window.
            string header = originalMenuItem.Header as string;

            // Check
            if (header == "Maximize")
            {
                _restoreMenuItem.IsEnabled = true;
                _maximizeMenuItem.IsEnabled = false;
                this.WindowState = WindowState.Maximized;
            }
            else if (header == "Restore")
            {
                _restoreMenuItem.IsEnabled = false;
                _maximizeMenuItem.IsEnabled = true;
                this.WindowState = WindowState.Normal;
            }
            else if (header == "Minimize")
            {                
                this.WindowState = WindowState.Minimized;                
            }
            else
                this.Close();
        }
        #region Commands and events handling

        /// <summary>
        /// Called when [command].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnCommand(object sender, ExecutedRoutedEventArgs args)
        {
            // MaximizeWindow toggles the window state, whereas the title bar menu items set a
            // fixed state.
            if (args.Command == RendalorWindowCommands.MinimizeWindow)
                this.WindowState = WindowState.Minimized;
            else if (args.Command == RendalorWindowCommands.MaximizeWindow)
            {
                if (this.WindowState == WindowState.Maximized)
                {
                    _restoreMenuItem.IsEnabled = false;
                    _maximizeMenuItem.IsEnabled = true;
                    this.WindowState = WindowState.Normal;
                }
                else
                {
                    _restoreMenuItem.IsEnabled = true;
                    _maximizeMenuItem.IsEnabled = false;
                    this.WindowState = WindowState.Maximized;
                }
            }
            else if (args.Command == ApplicationCommands.Help)
            {
                // Help is raised only while the help button is visible, so hiding the button also
                // disables the command binding.
                if (HelpButton == Visibility.Visible)
                {
                    this.OnHelpCommand();                   
                }
            }
            else if (args.Command == RendalorWindowCommands.OKRendalorMessageBox)
            {
                RendalorMessageBox.ResultMessage = RendalorMessageBoxResult.Ok;
                Close();
            }
            else if (args.Command == RendalorWindowCommands.YesRendalorMessageBox)
            {
                RendalorMessageBox.ResultMessage = RendalorMessageBoxResult.Yes;
                Close();
            }
            else if (args.Command == RendalorWindowCommands.NoRendalorMessageBox)
            {
                RendalorMessageBox.ResultMessage = RendalorMessageBoxResult.No;
                Close();
            }
            else if (args.Command == RendalorWindowCommands.CancelRendalorMessageBox)
            {
                RendalorMessageBox.ResultMessage = RendalorMessageBoxResult.Cancel;
                Close();
            }
            else if (args.Command == RendalorWindowCommands.CloseRendalorMessageBox)
            {
                RendalorMessageBox.ResultMessage = RendalorMessageBoxResult.Close;
                Close();
            }
            else if (args.Command == ApplicationCommands.Close)
                this.Close();
        }
        #endregion
        
        /// <summary>
        /// Sets the registry skin.
        /// </summary>
        /// <param name="skinType"></param>
        public static void SetRegistrySkin(string skinType)
        {
            // The key must already exist, or currentKey is null here. GetRegistrySkin creates the
            // path when it is missing.
            RegistryKey currentKey = Registry.LocalMachine.OpenSubKey(SKIN_REGISTRY_PATH, true);
            currentKey.SetValue(SKIN_REGISTRY_KEY, skinType);
            // The skin is read back from the registry rather than taken from skinType, so the
            // applied value is the one actually stored.
            SkinOption = currentKey.GetValue(SKIN_REGISTRY_KEY).ToString();
            currentKey.Close();
        }

        /// <summary>
        /// Gets the registry skin.
        /// </summary>
        /// <returns></returns>
        public static string GetRegistrySkin()
        {
            // The skin defaults to Midnight when no valid value is found. The key is opened for
            // writing only when its value has to be repaired.
            RegistryKey currentKey = Registry.LocalMachine.OpenSubKey(SKIN_REGISTRY_PATH);

            string skinvalue = SkinNames.Midnight;

            if (currentKey != null)
            {
                // A missing value defaults to an empty string, which matches neither skin and is
                // overwritten with Midnight below.
                var regvalue = currentKey.GetValue(SKIN_REGISTRY_KEY, "");
                if (!regvalue.Equals(SkinNames.Sunshine) && !regvalue.Equals(SkinNames.Midnight))
                {
                    currentKey.Close();
                    currentKey = Registry.LocalMachine.OpenSubKey(SKIN_REGISTRY_PATH, true);
                    currentKey.SetValue(SKIN_REGISTRY_KEY, skinvalue);
                }

                // After the repair above, only Sunshine or Midnight can be read back here.
                if (currentKey.GetValue(SKIN_REGISTRY_KEY) != null)
                {
                    skinvalue = currentKey.GetValue(SKIN_REGISTRY_KEY).ToString();
                }

                currentKey.Close();
            }

            else using (RegistryKey newKey = Registry.LocalMachine.CreateSubKey(SKIN_REGISTRY_PATH)) newKey.SetValue(SKIN_REGISTRY_KEY, skinvalue);

            return skinvalue;

        }

        /// <summary>
        /// Overridable method of switching the style of the title bar when HelpButton is clicked on and the HelpButton property of RendalorWindow is True.
        /// </summary>
        public virtual void RendalorWindow_HelpCommandUpdated()
        {
        }

        /// <summary>
        /// Returns the border part, or null when the template lacks it. Handlers are attached only
        /// to parts that exist.
        /// </summary>
        private Path GetSizableBorder(string borderSegmentID)
        {
            //bind Path elements and setup sizing
            Path borderSegment = _customFrame.Template.FindName(borderSegmentID, _customFrame) as Path;
            if (borderSegment != null)
            {
                borderSegment.MouseLeftButtonDown += new MouseButtonEventHandler(
                    (object sender, MouseButtonEventArgs args) =>
                    {
                        //Downclick -> capture mouse
                        if (WindowState != WindowState.Maximized)
                        {
                            Path tSegment = (Path)sender;
                            // The offset is taken once at mouse-down and is held in
                            // _ptCursorOffset for the whole drag.
                            _ptCursorOffset = GetCursorOffset(args.GetPosition(this), tSegment);
                            // Capturing the mouse keeps MouseMove arriving even after the pointer
                            // leaves the thin border.
                            tSegment.CaptureMouse();
                        }
                    });
                borderSegment.MouseLeftButtonUp += new MouseButtonEventHandler(
                    (object sender, MouseButtonEventArgs args) =>
                    {
                        //Upclick -> reset 
                        Path tSegment = (Path)sender;
                        tSegment.ReleaseMouseCapture();
                    });
                //check if mouse is captured and do appriopriate resizing
                borderSegment.MouseMove += new MouseEventHandler(
                    (object sender, MouseEventArgs args) =>
                    {
                        Path tSegment = (Path)sender;
                        // Moves without capture, such as hovering over the border, do not resize.
                        if (tSegment.IsMouseCaptured)
                        {
                            PerformResize(args.GetPosition(this), tSegment);
                            // Uses the same 400-pixel threshold as the initial check, but here the
                            // image can also reappear.
                            if (this.Width < 400)   // When the window size changes, it should affect the RendalorImage's visibility.
                            {
                                this.RendalorImage = Visibility.Hidden;
                            }
                            else
                            {
                                this.RendalorImage = Visibility.Visible;
                            }
                        }
                    });
            }
            return borderSegment;
        }

        /// <summary>
        /// For left and top edges, the offset is the distance from the window's origin to the
        /// pointer. For right and bottom edges, it is the distance from the pointer to the far
        /// edge. For example, with a width of 500 and a press at X 495 on the right border, the
        /// offset is 5.
        /// </summary>
        private Point GetCursorOffset(Point ptMousePosition, Path borderSegment)
        {
            Point ptResult = new Point(0, 0);
            //Check for each segment and do appropriate calculations 
            if (borderSegment == _sizingBorderLeft)
                ptResult.X = ptMousePosition.X;
            else if (borderSegment == _sizingBorderTopLeft)
            {
                ptResult.Y = ptMousePosition.Y;
                ptResult.X = ptMousePosition.X;
            }
            else if (borderSegment == _sizingBorderTop)
                ptResult.Y = ptMousePosition.Y;
            else if (borderSegment == _sizingBorderTopRight)
            {
                ptResult.Y = ptMousePosition.Y;
                ptResult.X = this.Width - ptMousePosition.X;
            }
            else if (borderSegment == _sizingBorderRight)
                ptResult.X = this.Width - ptMousePosition.X;
            else if (borderSegment == _sizingBorderBottomRight)
            {
                ptResult.X = this.Width - ptMousePosition.X;
                ptResult.Y = this.Height - ptMousePosition.Y;
            }
            else if (borderSegment == _sizingBorderBottom)
                ptResult.Y = this.Height - ptMousePosition.Y;
            else if (borderSegment == _sizingBorderBottomLeft)
            {
                ptResult.Y = this.Height - ptMousePosition.Y;
                ptResult.X = ptMousePosition.X;
            }

            return ptResult;
        }

        /// <summary>
        /// Left and top edges move the window origin and shrink the size by the same delta. Right
        /// and bottom edges set the size from the pointer. For example, with a left offset of 3 and
        /// the pointer now at X 13, Left grows by 10 and Width shrinks by 10. With a right offset
        /// of 5 and the pointer at X 545, Width becomes 550.
        /// </summary>
        private void PerformResize(Point ptMousePosition, Path borderSegment)
        {
            //check for each segment and do appropriate calculations 
            if (borderSegment == _sizingBorderLeft)
            {
                Left += ptMousePosition.X - _ptCursorOffset.X;

                // When the delta would bring the width to zero or below, the width is set to 0
                // instead.
                if (Width <= (ptMousePosition.X - _ptCursorOffset.X))
                    Width = 0;
                else
                    Width -= (ptMousePosition.X - _ptCursorOffset.X);
            }
            else if (borderSegment == _sizingBorderTopLeft)
            {
                Left += ptMousePosition.X - _ptCursorOffset.X;
                if (Width <= (ptMousePosition.X - _ptCursorOffset.X))
                    Width = 0;
                else
                    Width -= (ptMousePosition.X - _ptCursorOffset.X);

                Top += ptMousePosition.Y - _ptCursorOffset.Y;
                if (Height <= (ptMousePosition.Y - _ptCursorOffset.Y))
                    Height = 0;
                else
                    Height -= (ptMousePosition.Y - _ptCursorOffset.Y);
            }
            else if (borderSegment == _sizingBorderTop)
            {
                Top += ptMousePosition.Y - _ptCursorOffset.Y;
                if (Height <= (ptMousePosition.Y - _ptCursorOffset.Y))
                    Height = 0;
                else
                    Height -= (ptMousePosition.Y - _ptCursorOffset.Y);
            }
            else if (borderSegment == _sizingBorderTopRight)
            {
                // The size is set directly from the pointer position, so dragging left past the
                // window's origin gives 0 rather than a negative width.
                if ((ptMousePosition.X + _ptCursorOffset.X) <= 0)
                    Width = 0;
                else
                    Width = ptMousePosition.X + _ptCursorOffset.X;

                Top += ptMousePosition.Y - _ptCursorOffset.Y;
                if (Height <= (ptMousePosition.Y - _ptCursorOffset.Y))
                    Height = 0;
                else
                    Height -= (ptMousePosition.Y - _ptCursorOffset.Y);
            }
            else if (borderSegment == _sizingBorderRight)
            {
                if ((ptMousePosition.X + _ptCursorOffset.X) <= 0)
                    Width = 0;
                else
                    Width = ptMousePosition.X + _ptCursorOffset.X;
            }
            else if (borderSegment == _sizingBorderBottomRight)
            {
                if ((ptMousePosition.X + _ptCursorOffset.X) <= 0)
                    Width = 0;
                else
                    Width = ptMousePosition.X + _ptCursorOffset.X;

                if ((ptMousePosition.Y + _ptCursorOffset.Y) <= 0)
                    Height = 0;
                else
                    Height = (ptMousePosition.Y + _ptCursorOffset.Y);
            }
            else if (borderSegment == _sizingBorderBottom)
            {
                if ((ptMousePosition.Y + _ptCursorOffset.Y) <= 0)
                    Height = 0;
                else
                    Height = (ptMousePosition.Y + _ptCursorOffset.Y);
            }
            else if (borderSegment == _sizingBorderBottomLeft)
            {
                Left += ptMousePosition.X - _ptCursorOffset.X;
                if (Width <= (ptMousePosition.X - _ptCursorOffset.X))
                    Width = 0;
                else
                    Width -= (ptMousePosition.X - _ptCursorOffset.X);

                if ((ptMousePosition.Y + _ptCursorOffset.Y) <= 0)
                    Height = 0;
                else
                    Height = (ptMousePosition.Y + _ptCursorOffset.Y);
            }
        }

        /// <summary>
        /// The hook runs for every message sent to this window, for as long as the handle lives.
        /// </summary>
        private void win_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr handle = (new WindowInteropHelper(this)).Handle;
            HwndSource.FromHwnd(handle).AddHook(new HwndSourceHook(WindowProc));
        }

        /// <summary>
        /// Static, so it reads only the shared minimum size and never state from a particular
        /// instance.
        /// </summary>
        static private IntPtr WindowProc(IntPtr hwnd, int msg,
        IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int SWP_NOMOVE = 0x0002;
            switch (msg)
            {
                case 0x0024:
                    // Adjusts the maximized position and size to the current monitor's work area
                    // before the window is maximized.
                    WmGetMinMaxInfo(hwnd, lParam);
                    break;
                case 0x0046:
                    WINDOWPOS pos = (WINDOWPOS)Marshal.PtrToStructure(lParam, typeof(WINDOWPOS));
                    // Requests that do not change the size, or come from a handle without a Window
                    // root, are left untouched.
                    if ((pos.flags & SWP_NOMOVE) != 0 || ((Window)HwndSource.FromHwnd(hwnd).RootVisual) == null)
                    {
                        return IntPtr.Zero;
                    }
                    bool subclassCalledWindowPos = false;

                    if (pos.cx < m_nMinWidth)
                    {
                        pos.cx = (int)m_nMinWidth;
                        subclassCalledWindowPos = true;
                    }
                    if (pos.cy < m_nMinHeight)
                    {
                        pos.cy = (int)m_nMinHeight;
                        subclassCalledWindowPos = true;
                    }
                    if (!subclassCalledWindowPos)
                    {
                        return IntPtr.Zero;
                    }
                    // The adjusted structure is written back in place, so Windows reads the new
                    // size from the same memory.
                    Marshal.StructureToPtr(pos, lParam, true);
                    handled = true;
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Positions are relative to the monitor's origin. For example, a monitor at (1920, 0) with
        /// a 40-pixel bar along its top has a work area from (1920, 40) to (3840, 1080). That gives
        /// a position of (0, 40) and a size of 1920 by 1040, which keeps a maximized window off the
        /// taskbar.
        /// </summary>
        static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));

            #region Get current monitor handle
            #region Monitor flags (defined in WinUser.h)
            const int MONITOR_DEFAULTTONEAREST = 0x00000002;
            #endregion

            // Picks the nearest monitor, so a window partly off-screen still gets a valid monitor.
            IntPtr hMonitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
            #endregion

            #region Get monitor info
            // If no monitor is found, the system defaults are passed back unchanged.
            if (hMonitor != IntPtr.Zero)
            {
                MONITORINFO monitorInfo = new MONITORINFO();

                // MONITORINFO is a class, so it is passed by reference and GetMonitorInfo fills
                // this instance in place.
                GetMonitorInfo(hMonitor, monitorInfo);
                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;
                mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
            }
            #endregion

            Marshal.StructureToPtr(mmi, lParam, true);
        }
        #region User32.dll functions
        [DllImport("user32")]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);

        [DllImport("User32")]
        internal static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);
        #endregion

        #region Nested types

        /// <summary>
        /// Point nested structure
        /// </summary>
        public struct POINT
        {
            /// <summary>
            /// x coordinate of point.
            /// </summary>
            public int x;
            /// <summary>
            /// y coordinate of point.
            /// </summary>
            public int y;

            /// <summary>
            /// Construct a point of coordinates (x,y).
            /// </summary>
            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// The struct window pos.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct WINDOWPOS
        {
            /// <summary>
            /// The hwnd.
            /// </summary>
            public IntPtr hwnd;

            /// <summary>
            /// The hwnd insert after.
            /// </summary>
            public IntPtr hwndInsertAfter;

            /// <summary>
            /// The x.
            /// </summary>
            public int x;

            /// <summary>
            /// The y.
            /// </summary>
            public int y;

            /// <summary>
            /// The cx.
            /// </summary>
            public int cx;

            /// <summary>
            /// The cy.
            /// </summary>
            public int cy;

            /// <summary>
            /// The flags.
            /// </summary>
            public int flags;
        }

        /// <summary>
        /// Windows MINMAXINFO structure
        /// </summary>
        public struct MINMAXINFO
        {
            /// <summary>
            /// Reserved, do not use.
            /// </summary>
            public POINT ptReserved;

            /// <summary>
            /// Maximized width and height.
            /// </summary>
            public POINT ptMaxSize;

            /// <summary>
            /// The position of the maximized window of an multiple monitor systems
            /// </summary>
            public POINT ptMaxPosition;

            /// <summary>
            /// The minimum tracking size of a window. 
            /// Used to prevent the user from resizing a window to a very small or very large size.
            /// </summary>
            public POINT ptMinTrackSize;

            /// <summary>
            /// The maximum tracking size of a window.
            /// Use to prevent the user from resizing a window to a very large size.
            /// </summary>
            public POINT ptMaxTrackSize;
        }

        /// <summary>
        /// Rectangle nested structure
        /// </summary>
        public struct RECT
        {
            /// <summary>
            /// The left.
            /// </summary>
            public int left;

            /// <summary>
            /// The top.
            /// </summary>
            public int top;

            /// <summary>
            /// The right.
            /// </summary>
            public int right;

            /// <summary>
            /// The bottom.
            /// </summary>
            public int bottom;

            /// <summary>
            /// The width
            /// </summary>
            public int Width
            {
                get
                {
                    // Width is always non-negative, whereas Height may be negative for inverted
                    // rectangles.
                    return Math.Abs(this.right - this.left);
                }
            }  // Width

            /// <summary>
            /// The height
            /// </summary>
            public int Height
            {
                get
                {
                    return this.bottom - this.top;
                }
            }  // Height

            /// <summary>
            /// Initializes a new instance of the <see cref="RECT"/> structure.
            /// </summary>
            /// <param name="left">The left float.</param>
            /// <param name="top">The top float.</param>
            /// <param name="right">The right float.</param>
            /// <param name="bottom">The bottom float.</param>
            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="RECT"/> structure.
            /// </summary>
            /// <param name="rcSrc">The rc SRC.</param>
            public RECT(RECT rcSrc)
            {
                this.left = rcSrc.left;
                this.top = rcSrc.top;
                this.right = rcSrc.right;
                this.bottom = rcSrc.bottom;
            }

            /// <summary>
            /// Gets a value indicating whether this instance is empty.
            /// </summary>
            /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
            public bool IsEmpty
            {
                get
                {
                    // Zero-sized and inverted rectangles count as empty.
                    return (left >= right) || (top >= bottom);
                }
            }

            /// <summary>
            /// Return a user friendly representation of this struct
            /// </summary>
            /// <returns>The string representation of this instance.</returns>
            public override string ToString()
            {
                // Only an all-zero rectangle prints as Empty. Other empty rectangles print their
                // coordinates.
                if (this == RECT.Empty)
                {
                    return "RECT {Empty}";
                }
                return "RECT { left : " + this.left + " / top : " + this.top + " / right : " + this.right + " / bottom : " + this.bottom + " }";
            }

            /// <summary>
            /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
            /// </summary>
            /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
            /// <returns>
            /// <c>true</c> if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, <c>false</c>.
            /// </returns>
            public override bool Equals(object obj)
            {
                if (!(obj is RECT))
                {
                    return false;
                }
                return (this == (RECT)obj);
            }

            /// <summary>
            /// Retrieves the hash code for the <see cref="RECT"/> struct.
            /// </summary>
            /// <returns>
            /// An <see cref="T:System.Int32"/> containing the hash code for the <see cref="RECT"/> struct.
            /// </returns>
            public override int GetHashCode()
            {
                // Equal rectangles get equal hashes. Different rectangles whose coordinates have
                // the same sum collide.
                return left.GetHashCode() + top.GetHashCode() + right.GetHashCode() + bottom.GetHashCode();
            }

            /// <summary>
            /// Determines whether the specified <see cref="T:Quabetro.Visualization.RendalorWindow.RECT"/> are equal.
            /// </summary>
            /// <param name="rect1">The first <see cref="T:Quabetro.Visualization.RendalorWindow.RECT"/> to compare.</param>
            /// <param name="rect2">The second <see cref="T:Quabetro.Visualization.RendalorWindow.RECT"/> to compare.</param>
            /// <returns><c>true</c> if the structures are equal to each other; otherwise, <c>false</c>.</returns>
            public static bool operator ==(RECT rect1, RECT rect2)
            {
                return rect1.left == rect2.left && rect1.top == rect2.top && rect1.right == rect2.right && rect1.bottom == rect2.bottom;
            }//operator ==

            /// <summary>
            /// Determines whether the specified structures are not equal.
            /// </summary>
            /// <param name="rect1">The first <see cref="T:Quabetro.Visualization.RendalorWindow.RECT"/> to compare.</param>
            /// <param name="rect2">The second <see cref="T:Quabetro.Visualization.RendalorWindow.RECT"/> to compare.</param>
            /// <returns><c>true</c> if the structures are not equal to each other; otherwise, <c>false</c>.</returns>
            public static bool operator !=(RECT rect1, RECT rect2)
            {
                return !(rect1 == rect2);
            }

            /// <summary>
            /// Represents a <see cref="T:Quabetro.Visualization.RendalorWindow.RECT"/> structures that have all their
            /// properties set to zero.
            /// </summary>
            public static readonly RECT Empty;
        }

        /// <summary>
        /// Monitor information class.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MONITORINFO
        {
            /// <summary>
            /// Size of the current structure.
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));

            /// <summary>
            /// Monitor area.
            /// </summary>
            public RECT rcMonitor = new RECT();

            /// <summary>
            /// Work area.
            /// </summary>
            public RECT rcWork = new RECT();

            /// <summary>
            /// Monitor flags.
            /// </summary>
            public int dwFlags = 0;
        }

        /// <summary>
        /// Provides a list of skins from which the user may choose.
        /// </summary>
        public static class SkinNames
        {
            /// <summary>
            /// The sunshine.
            /// </summary>
            public const string Sunshine = "Sunshine";

            /// <summary>
            /// The midnight.
            /// </summary>
            public const string Midnight = "Midnight";
        }
        #endregion Nested Types

    }
}
