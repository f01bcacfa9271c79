/*
 * Builds a WPF window that stacks labelled inputs for a number and an IP address, an OK button and
 * an answer line. Each OK click asks a yes/no question about the current values and writes the
 * chosen result below the button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Quabetro.Visualization;
using Quabetro.Visualization.Dialogs;

namespace SolleNixExample
{
    /// <summary>
    /// Shows a RendalorWindow with an edit box, an IP-address box and an OK button that asks a
    /// yes/no question in a RendalorMessageBox and shows the answer.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF needs its UI thread to run in a single-threaded apartment, so Main carries this
        /// attribute.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application app = new Application();

            // TypeName, Min and Max are given as strings, and the range matches the "0 to 100"
            // label added above.
            RendalorEditBox number = new RendalorEditBox { TypeName = "System.Int32", Min = "0", Max = "100", TextBoxWidth = 120 };
            RendalorIPAddressControl address = new RendalorIPAddressControl();
            RendalorOkButton ok = new RendalorOkButton { Width = 80, HorizontalAlignment = HorizontalAlignment.Left };
            TextBlock answer = new TextBlock();

            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = "A number from 0 to 100:" });
            panel.Children.Add(number);
            panel.Children.Add(new TextBlock { Text = "An IP address:", Margin = new Thickness(0, 8, 0, 0) });
            panel.Children.Add(address);
            ok.Margin = new Thickness(0, 12, 0, 8);
            panel.Children.Add(ok);
            panel.Children.Add(answer);

            // The window's Title also serves as the message box caption in the click handler.
            RendalorWindow window = new RendalorWindow { Title = "SolleNix example", Width = 480, Height = 320, Content = panel };

            // The handler reads number.Text and address.IPAddress when the click happens, so the
            // question shows what is typed at that moment.
            ok.Click += (sender, e) =>
            {
                RendalorMessageBoxResult result = RendalorMessageBox.Show(window.Title,
                    "Keep the number " + number.Text + " and the address " + address.IPAddress + "?",
                    RendalorMessageBoxButtons.YesNo, RendalorMessageBoxImage.Question);
                answer.Text = "Your answer: " + result;
            };

            // Run shows the window and keeps the message loop going until the application shuts
            // down.
            app.Run(window);
        }
    }
}
