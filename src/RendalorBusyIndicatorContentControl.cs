/*
 * A subclass of the toolkit's BusyIndicator that adds no behaviour of its own.
 */
using Xceed.Wpf.Toolkit;

namespace Quabetro.Visualization
{
    public class RendalorBusyIndicatorContentControl : BusyIndicator
    {
        public RendalorBusyIndicatorContentControl()
        { 
        }
    }
}
