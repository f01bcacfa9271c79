using System.Windows;
using System.Windows.Controls;

namespace Quabetro.Visualization
{
    /// <summary>
    /// Previous button
    /// </summary>
    public partial class RendalorPreviousButton
    {
        /// <summary>
        /// Calls depedency property using MetaData.
        /// </summary>
        static RendalorPreviousButton()
        {
            // The shared CommandChanged callback is registered again for this type, so the
            // Previous button reacts to command changes like its siblings.
            RendalorPreviousButton.CommandProperty.OverrideMetadata(typeof(RendalorPreviousButton), new PropertyMetadata(null, new PropertyChangedCallback(RendalorButtonBase.CommandChanged)));
            // Both overrides default to null and may only be applied once per type, which is why
            // they live in the static constructor.
            RendalorPreviousButton.CommandParameterProperty.OverrideMetadata(typeof(RendalorPreviousButton), new FrameworkPropertyMetadata(null));
            RendalorPreviousButton.CommandTargetProperty.OverrideMetadata(typeof(RendalorPreviousButton), new FrameworkPropertyMetadata(null));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RendalorPreviousButton"/> class.
        /// </summary>
        public RendalorPreviousButton()
        {
            this.InitializeComponent();
        }
    }
}
