/*
 * Routed event data that adds two integer positions, one for an item removed and one for an item
 * added.
 */
using System.Windows;

namespace Quabetro.Visualization
{
	public class DroppedItemRoutedEventArgs : RoutedEventArgs
	{
		public DroppedItemRoutedEventArgs() : base() { }
		public DroppedItemRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }
		public DroppedItemRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

		public int IndexRemoved { get; set; }
		public int IndexAdded { get; set; }
	}
}
