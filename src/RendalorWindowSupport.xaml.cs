using System.Windows;
using System.Windows.Controls;

namespace Quabetro.Visualization
{
    /// <summary>
    /// Interaction logic for RendalorWindow.xaml
    /// </summary>
    public partial class RendalorWindowSupport : ResourceDictionary
    {
        public RendalorWindowSupport()
        {
            InitializeComponent();
        }

        private void OnSelectSkin_Click(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the clicked MenuItem; sender is the ContextMenu that owns the
            // handler.
            MenuItem currentSelected = e.OriginalSource as MenuItem;
            ContextMenu skinMenu = sender as ContextMenu;
            // Gives single-choice behaviour: only the clicked item stays checked.
            foreach (MenuItem item in skinMenu.Items)
            {
                item.IsChecked = (item == currentSelected);
            }
            // Stores and applies the chosen skin; the registry monitor tells the other windows.
            RendalorWindow.SetRegistrySkin((string)currentSelected.Header);
        }
    }
}
