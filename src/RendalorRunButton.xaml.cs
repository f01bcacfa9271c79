using System.Windows;
using System.Windows.Controls;

namespace Quabetro.Visualization
{
    /// <summary>
    /// Run Button
    /// </summary>
    public partial class RendalorRunButton
    {
        /// <summary>
        /// Calls depedency property using MetaData.
        /// </summary>
        static RendalorRunButton()
        {
            // The Run button reattaches the base CommandChanged callback here so a bound command
            // is processed by the shared base logic.
            RendalorRunButton.CommandProperty.OverrideMetadata(typeof(RendalorRunButton), new PropertyMetadata(null, new PropertyChangedCallback(RendalorButtonBase.CommandChanged)));
            // Parameter and target default to null; metadata overrides are allowed only once per
            // type, so they belong in the static constructor.
            RendalorRunButton.CommandParameterProperty.OverrideMetadata(typeof(RendalorRunButton), new FrameworkPropertyMetadata(null));
            RendalorRunButton.CommandTargetProperty.OverrideMetadata(typeof(RendalorRunButton), new FrameworkPropertyMetadata(null));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RendalorRunButton"/> class.
        /// </summary>
        public RendalorRunButton()
        {
            this.InitializeComponent();
        }
    }
}
