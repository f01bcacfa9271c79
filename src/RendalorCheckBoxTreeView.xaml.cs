/*
 * A TreeView subclass whose only code loads its XAML part through InitializeComponent.
 */
using System.Windows.Controls;

namespace Quabetro.Visualization
{
	public partial class RendalorCheckBoxTreeView : TreeView
    {
        public RendalorCheckBoxTreeView()
        {
            InitializeComponent();
        }
    }
}
