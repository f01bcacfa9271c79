/*
 * Code-behind that only loads the control's XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;


namespace Quabetro.Visualization
{
    public partial class TitleBarVisibility : UserControl
    {       
        public TitleBarVisibility()
        {
            InitializeComponent();
        }     
    }
}
