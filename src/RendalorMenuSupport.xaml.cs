using System.Windows;

namespace Quabetro.Visualization
{
    /// <summary>
    /// Interaction logic for RendalorMenu.xaml
    /// </summary>
    public partial class RendalorMenuSupport : ResourceDictionary
    {
        /// <summary>
        /// Holds no logic; exists so the resource dictionary can be instantiated with code-behind.
        /// </summary>
        public RendalorMenuSupport()
        {
        }
    }
}
