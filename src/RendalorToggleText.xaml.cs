/*
 * A user control that flips a text block between two labels on mouse-up and copies the shown label
 * into the bindable ToggleTextSelected property. Text1 and Text2 are plain properties with "On"
 * and "Off" defaults, so changing them later does not update the text block by itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabetro.Visualization
{
    public partial class RendalorToggleText : UserControl
    {
        private string _text1 = "On";
        private string _text2 = "Off";
        private int _option;

        public RendalorToggleText()
        {
            InitializeComponent();
        }

        public string Text1
        {
            get
            {
                return _text1;
            }
            set
            {
                _text1 = value;
            }
        }

        public string Text2
        {
            get
            {
                return _text2;
            }
            set
            {
                _text2 = value;
            }
        }

        // Using a DependencyProperty as the backing store for ToggleTextSelected.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ToggleTextSelectedProperty =
            DependencyProperty.Register("ToggleTextSelected", typeof(string), typeof(RendalorToggleText), new FrameworkPropertyMetadata("On"));

        /// <summary>
        /// Defaults to "On" through its metadata, separately from Text1.
        /// </summary>
        public string ToggleTextSelected
        {
            get { return (string)GetValue(ToggleTextSelectedProperty); }
            set { SetValue(ToggleTextSelectedProperty, value); }
        }


        private void ToggleText_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Any text other than Text1 falls to the else branch and resets to Text1. This
            // includes an old label left in the text block after Text1 or Text2 was changed.
            if (ToggleTextBlock.Text == Text1)
            {
                ToggleTextBlock.Text = Text2;
                ToggleTextSelected = Text2;
            }
            else
            {
                ToggleTextBlock.Text = Text1;
                ToggleTextSelected = Text1;
            }

        }

    }
}
