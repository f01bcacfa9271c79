/*
 * Defines seven static routed commands for minimizing and maximizing windows and for the message
 * box buttons. They carry no logic themselves: a bound control raises a command, which routes
 * through the element tree until a CommandBinding for that same static instance handles it.
 */
using System.Windows.Input;

namespace Quabetro.Visualization
{
   public class RendalorWindowCommands
   {
      public static readonly ICommand MinimizeWindow = new RoutedCommand("MinimizeWindowCommand", typeof(RendalorWindowCommands));
      public static readonly ICommand MaximizeWindow = new RoutedCommand("MaximizeWindowCommand", typeof(RendalorWindowCommands));
      /// <summary>
      /// The name and owner type label each command, but bindings match on the instance, not the
      /// name.
      /// </summary>
      public static readonly ICommand OKRendalorMessageBox = new RoutedCommand("OKRendalorMessageBoxCommand", typeof(RendalorWindowCommands));
      public static readonly ICommand YesRendalorMessageBox = new RoutedCommand("YesRendalorMessageBoxCommand", typeof(RendalorWindowCommands));
      public static readonly ICommand NoRendalorMessageBox = new RoutedCommand("NoRendalorMessageBoxCommand", typeof(RendalorWindowCommands));
      public static readonly ICommand CancelRendalorMessageBox = new RoutedCommand("CancelRendalorMessageBoxCommand", typeof(RendalorWindowCommands));
      public static readonly ICommand CloseRendalorMessageBox = new RoutedCommand("CloseRendalorMessageBoxCommand", typeof(RendalorWindowCommands));
   }
}
