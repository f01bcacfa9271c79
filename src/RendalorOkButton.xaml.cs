using System.Windows;
using System.Windows.Controls;


namespace Quabetro.Visualization
{
    /// <summary>
    /// OK button
    /// </summary>
    public partial class RendalorOkButton
    {
        /// <summary>
        /// Calls depedency property using MetaData.
        /// </summary>
        static RendalorOkButton()
        {
            // The base class CommandChanged callback is reattached for this type so binding a
            // command to the OK button is handled as for the other buttons.
            RendalorOkButton.CommandProperty.OverrideMetadata(typeof(RendalorOkButton), new PropertyMetadata(null, new PropertyChangedCallback(RendalorButtonBase.CommandChanged)));
            // Parameter and target default to null; overriding metadata a second time for the same
            // type would throw, so this stays in the static constructor.
            RendalorOkButton.CommandParameterProperty.OverrideMetadata(typeof(RendalorOkButton), new FrameworkPropertyMetadata(null));
            RendalorOkButton.CommandTargetProperty.OverrideMetadata(typeof(RendalorOkButton), new FrameworkPropertyMetadata(null));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RendalorOkButton"/> class.
        /// </summary>
        public RendalorOkButton()
        {
            this.InitializeComponent();
        }
    }
}
