/*
 * A user control with a LoadingMessage dependency property, default "waiting", so its XAML and
 * callers can bind or set the text shown while work runs.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabetro.Visualization
{
    /// <summary>
    /// Interaction logic for RendalorWaitingBarUC.xaml
    /// </summary>
    public partial class RendalorWaitingBarUC : UserControl
    {
        public static readonly DependencyProperty LoadingMessageProperty =
DependencyProperty.Register("LoadingMessage", typeof(string), typeof(RendalorWaitingBarUC),
new FrameworkPropertyMetadata("waiting"));

        public RendalorWaitingBarUC()
        {
            this.InitializeComponent();
        }

        public string LoadingMessage
        {
            get { return (string)GetValue(LoadingMessageProperty); }
            set { SetValue(LoadingMessageProperty, value); }
        }
    }
}
