namespace Quabetro.Visualization
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Next button
    /// </summary>
    public partial class RendalorNextButton
    {
        /// <summary>
        /// Calls depedency property using MetaData.
        /// </summary>
        static RendalorNextButton()
        {
            // The Command metadata override reattaches the shared CommandChanged callback for this
            // type so the base class can react when a command is bound.
            RendalorNextButton.CommandProperty.OverrideMetadata(typeof(RendalorNextButton), new PropertyMetadata(null, new PropertyChangedCallback(RendalorButtonBase.CommandChanged)));
            // Parameter and target default to null for this type; these overrides must run once
            // per type, which the static constructor guarantees.
            RendalorNextButton.CommandParameterProperty.OverrideMetadata(typeof(RendalorNextButton), new FrameworkPropertyMetadata(null));
            RendalorNextButton.CommandTargetProperty.OverrideMetadata(typeof(RendalorNextButton), new FrameworkPropertyMetadata(null));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RendalorNextButton"/> class.
        /// </summary>
        public RendalorNextButton()
        {
            this.InitializeComponent();
        }
    }
}
