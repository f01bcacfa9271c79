using System.Windows;
using System.Windows.Controls;

namespace Quabetro.Visualization
{
    /// <summary>
    /// Save Button
    /// </summary>
    public partial class RendalorSaveButton
    {
        /// <summary>
        /// Calls depedency property using MetaData.
        /// </summary>
        static RendalorSaveButton()
        {
            // The Save button reattaches the base class CommandChanged callback so a bound command
            // is handled the same way as on the other buttons.
            RendalorSaveButton.CommandProperty.OverrideMetadata(typeof(RendalorSaveButton), new PropertyMetadata(null, new PropertyChangedCallback(RendalorButtonBase.CommandChanged)));
            // Parameter and target default to null; a second override for this type would throw,
            // which the static constructor prevents.
            RendalorSaveButton.CommandParameterProperty.OverrideMetadata(typeof(RendalorSaveButton), new FrameworkPropertyMetadata(null));
            RendalorSaveButton.CommandTargetProperty.OverrideMetadata(typeof(RendalorSaveButton), new FrameworkPropertyMetadata(null));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RendalorSaveButton"/> class.
        /// </summary>
        public RendalorSaveButton()
        {
            this.InitializeComponent();
        }
    }
}
