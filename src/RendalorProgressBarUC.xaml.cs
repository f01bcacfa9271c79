namespace Quabetro.Visualization
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Code behind for <see cref="RendalorProgressBarUC"/> class. User defined progress bar.
    /// </summary>
    public partial class RendalorProgressBarUC : UserControl
    {
        /// <summary>
        /// Dependency property for progress bar height.
        /// </summary>
        public static readonly DependencyProperty ProgressBarHeightProperty = DependencyProperty.Register("ProgressBarHeight", typeof(int), typeof(RendalorProgressBarUC), new FrameworkPropertyMetadata(15));

        /// <summary>
        /// Dependency property for progress bar width.
        /// </summary>
        public static readonly DependencyProperty ProgressBarWidthProperty = DependencyProperty.Register("ProgressBarWidth", typeof(int), typeof(RendalorProgressBarUC), new FrameworkPropertyMetadata(100));

        /// <summary>
        /// Dependency property for progress bar value.
        /// </summary>
        public static readonly DependencyProperty ProgressBarValueProperty = DependencyProperty.Register("ProgressBarValue", typeof(int), typeof(RendalorProgressBarUC));

        /// <summary>
        /// Dependency property for progress bar maximum.
        /// </summary>
        public static readonly DependencyProperty ProgressBarMaximumProperty = DependencyProperty.Register("ProgressBarMaximum", typeof(int), typeof(RendalorProgressBarUC), new FrameworkPropertyMetadata(100));

        /// <summary>
        /// Dependency property for progress bar display value.
        /// </summary>
        public static readonly DependencyProperty DisplayValueProperty = DependencyProperty.Register("DisplayValue", typeof(string), typeof(RendalorProgressBarUC), new FrameworkPropertyMetadata(String.Empty));

        /// <summary>
        /// Dependency property for progress bar text location.
        /// </summary>
        public static readonly DependencyProperty TextLocationProperty = DependencyProperty.Register("TextLocation", typeof(Location), typeof(RendalorProgressBarUC), new FrameworkPropertyMetadata(Location.Left));

        /// <summary>
        /// Initializes a new instance of the <see cref="RendalorProgressBarUC" /> class.
        /// </summary>
        public RendalorProgressBarUC()
        {
            // Without InitializeComponent the inner ProgressBar and its bindings to these
            // properties are never created.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets height for progress bar.
        /// </summary>
        public int ProgressBarHeight
        {
            get
            {
                // The property is registered as int, so the unboxing cast always matches; the XAML
                // binds it to a double Height and converts it there.
                return (int)this.GetValue(RendalorProgressBarUC.ProgressBarHeightProperty);
            }

            set
            {
                this.SetValue(RendalorProgressBarUC.ProgressBarHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets width for progress bar.
        /// </summary>
        public int ProgressBarWidth
        {
            get
            {
                return (int)this.GetValue(RendalorProgressBarUC.ProgressBarWidthProperty);
            }

            set
            {
                this.SetValue(RendalorProgressBarUC.ProgressBarWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets value for progress bar.
        /// </summary>
        public int ProgressBarValue
        {
            get
            {
                return (int)this.GetValue(RendalorProgressBarUC.ProgressBarValueProperty);
            }

            set
            {
                this.SetValue(RendalorProgressBarUC.ProgressBarValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets maximum value of progress bar.
        /// </summary>
        public int ProgressBarMaximum
        {
            get
            {
                return (int)this.GetValue(RendalorProgressBarUC.ProgressBarMaximumProperty);
            }

            set
            {
                this.SetValue(RendalorProgressBarUC.ProgressBarMaximumProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets value that is to be displayed on progress bar.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                return (string)this.GetValue(RendalorProgressBarUC.DisplayValueProperty);
            }

            set
            {
                this.SetValue(RendalorProgressBarUC.DisplayValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Location of text on progress bar.
        /// </summary>
        public Location TextLocation
        {
            get
            {
                return (Location)this.GetValue(RendalorProgressBarUC.TextLocationProperty);
            }

            set
            {
                this.SetValue(RendalorProgressBarUC.TextLocationProperty, value);
            }
        }
    }
}
