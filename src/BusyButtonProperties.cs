/*
 * Holds one button's caption, click action and width, and raises PropertyChanged with the
 * property's name on every set, even when the value is unchanged, so that bound views refresh.
 */
using System;
using System.ComponentModel;

namespace Quabetro.Visualization
{
	public class BusyButtonProperties : INotifyPropertyChanged
	{
		private string _name = "";
		private Action _buttonAction = null;
		/// <summary>
		/// Width defaults to 75 until it is set, Name starts empty and ButtonAction starts null.
		/// </summary>
		private double _width = 75;

		public BusyButtonProperties() {}

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(String info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		public string Name
		{
			get { return _name;  }
			set
			{
				_name = value;
				NotifyPropertyChanged("Name");
			}
		}

		public Action ButtonAction
		{
			get { return _buttonAction; }
			set
			{
				_buttonAction = value;
				NotifyPropertyChanged("ButtonAction");
			}
		}

		public double Width
		{
			get { return _width; }
			set
			{
				_width = value;
				NotifyPropertyChanged("Width");
			}
		}
	}
}
