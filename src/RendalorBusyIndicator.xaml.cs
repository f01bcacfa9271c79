/*
 * A user control that exposes a busy flag, a message and a collection of button descriptions as
 * dependency properties for its markup to bind to. Its click handler runs the Action held in the
 * clicked button's Tag.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Quabetro.Visualization
{
	public partial class RendalorBusyIndicator : UserControl
    {
        /// <summary>
        /// No metadata is passed here, so IsBusy defaults to false and BusyMessage defaults to
        /// null.
        /// </summary>
        public static DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof (bool), typeof (RendalorBusyIndicator));

        public static DependencyProperty BusyMessageProperty =
			DependencyProperty.Register("BusyMessage", typeof(string), typeof(RendalorBusyIndicator));

        /// <summary>
        /// Registered without a default value, so ButtonProperties stays null until a collection is
        /// assigned.
        /// </summary>
        public static DependencyProperty ButtonPropertiesProperty =
			DependencyProperty.Register("ButtonProperties", typeof(ObservableCollection<BusyButtonProperties>), typeof(RendalorBusyIndicator));

        public RendalorBusyIndicator()
        {
            InitializeComponent();
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public string BusyMessage
        {
            get { return (string)GetValue(BusyMessageProperty); }
            set { SetValue(BusyMessageProperty, value); }
        }

        public ObservableCollection<BusyButtonProperties> ButtonProperties
		{
			get { return (ObservableCollection<BusyButtonProperties>)GetValue(ButtonPropertiesProperty); }
			set { SetValue(ButtonPropertiesProperty, value); }
		}

        /// <summary>
        /// Does nothing for senders that are not Buttons or for buttons with no Tag; otherwise it
        /// casts the Tag to Action and invokes it synchronously inside the click.
        /// </summary>
        private void BusyButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button)
            {
                if (((Button)sender).Tag != null)
                {
                    var buttonAction = (System.Action)((Button)sender).Tag;
                    buttonAction();
                }
            }
        } 
    }
}
