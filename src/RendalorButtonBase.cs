using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabetro.Visualization
{
    /// <summary>
    /// Base of the command buttons (OK, Cancel, Next, Previous, Finish, Run, Save, Link). Each
    /// derived XAML holds one inner Button whose Click is wired to Button_Click.
    /// </summary>
    public class RendalorButtonBase : UserControl
    {
        #region Dependency properties

        /// <summary>
        /// Plain PropertyMetadata with no callback: each button overrides it with CommandChanged,
        /// and WPF only accepts an override whose metadata type derives from the base one.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(RendalorButtonBase), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(RendalorButtonBase), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(RendalorButtonBase), new PropertyMetadata(null));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        #endregion Dependency properties

        /// <summary>
        /// Held here because routed commands keep only a weak reference to CanExecuteChanged
        /// handlers.
        /// </summary>
        private EventHandler _canExecuteChangedHandler;

        public event EventHandler Click;

        /// <summary>
        /// Moves the CanExecuteChanged subscription from the old command to the new one and
        /// brings IsEnabled in step with the new command.
        /// </summary>
        protected static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RendalorButtonBase button = (RendalorButtonBase)d;
            if (e.OldValue is ICommand oldCommand && button._canExecuteChangedHandler != null)
                oldCommand.CanExecuteChanged -= button._canExecuteChangedHandler;
            if (e.NewValue is ICommand newCommand)
            {
                button._canExecuteChangedHandler = new EventHandler((sender, args) => button.UpdateCanExecute());
                newCommand.CanExecuteChanged += button._canExecuteChangedHandler;
                button.UpdateCanExecute();
            }
        }

        private void UpdateCanExecute()
        {
            if (Command != null)
                IsEnabled = CanExecuteCommand();
        }

        private bool CanExecuteCommand()
        {
            RoutedCommand routedCommand = Command as RoutedCommand;
            if (routedCommand != null)
                return routedCommand.CanExecute(CommandParameter, CommandTarget ?? this);
            return Command.CanExecute(CommandParameter);
        }

        /// <summary>
        /// Raises Click, then executes Command when it can execute.
        /// </summary>
        protected void Button_Click(object sender, RoutedEventArgs e)
        {
            Click?.Invoke(this, e);

            if (Command != null && CanExecuteCommand())
            {
                RoutedCommand routedCommand = Command as RoutedCommand;
                if (routedCommand != null)
                    routedCommand.Execute(CommandParameter, CommandTarget ?? this);
                else
                    Command.Execute(CommandParameter);
            }
        }
    }
}
