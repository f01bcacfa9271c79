/*
 * Finish button built on RendalorButtonBase; its static constructor overrides the command-related
 * dependency property metadata for this type only, with null defaults and a change callback on
 * Command.
 */
using System.Windows;


namespace Quabetro.Visualization
{
    public partial class RendalorFinishButton : RendalorButtonBase
    {
        public RendalorFinishButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OverrideMetadata throws if repeated for one type, so the overrides belong here.
        /// </summary>
        static RendalorFinishButton()
        {
            // override dependency property from RendalorButtonBase
            CommandProperty.OverrideMetadata(typeof(RendalorFinishButton),
                new PropertyMetadata(null, new PropertyChangedCallback(CommandChanged)));
            CommandParameterProperty.OverrideMetadata(typeof(RendalorFinishButton),
                new FrameworkPropertyMetadata(null));
            CommandTargetProperty.OverrideMetadata(typeof(RendalorFinishButton),
                new FrameworkPropertyMetadata(null));
        }
    }
}
