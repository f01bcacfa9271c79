// Stand-in for the Xceed WPF toolkit's BusyIndicator, which no registry here serves.
// It holds only what SolleNix uses: a ContentControl to derive from.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A content control that SolleNix's RendalorBusyIndicatorContentControl derives from.
    /// </summary>
    public class BusyIndicator : ContentControl
    {
    }
}
