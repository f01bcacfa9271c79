/*
 * Window deriving from RendalorWindow that builds its XAML-defined content when constructed; it
 * has a command binding handler.
 */
using System.Windows.Input;
using Quabetro.Visualization;

namespace Quabetro.Visualization.Dialogs
{
    public partial class Rendalor_HelpWindow : RendalorWindow
    {
        public Rendalor_HelpWindow()
        {
            this.InitializeComponent();            
        }        

        /// <summary>
        /// The handler body is empty, so executing the bound command has no effect.
        /// </summary>
        private void CommandBind_Executed(object sender, ExecutedRoutedEventArgs args)
        {            
        }
    }
}
