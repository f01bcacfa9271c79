/*
 * A button derived from RendalorButtonBase whose static constructor overrides the command metadata
 * for this type: Command gets a null default and the CommandChanged callback, and CommandParameter
 * and CommandTarget get null defaults.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabetro.Visualization
{
	public partial class RendalorCancelButton : RendalorButtonBase
	{
		static RendalorCancelButton()
		{
			CommandProperty.OverrideMetadata(typeof(RendalorCancelButton), new PropertyMetadata(null, CommandChanged));
			CommandParameterProperty.OverrideMetadata(typeof(RendalorCancelButton), new FrameworkPropertyMetadata(null));
			CommandTargetProperty.OverrideMetadata(typeof(RendalorCancelButton), new FrameworkPropertyMetadata(null));
		}

		public RendalorCancelButton()
		{
			InitializeComponent();
		}
	}
}
