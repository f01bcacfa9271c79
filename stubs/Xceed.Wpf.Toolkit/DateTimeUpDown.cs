// Stand-in for the Xceed WPF toolkit's DateTimeUpDown, which no registry here serves.
// It holds only what SolleNix uses: Value and FormatString, and the text they give.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A text box that shows Value formatted with the format last accepted by
    /// OnFormatStringChanged.
    /// </summary>
    public class DateTimeUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimeUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty FormatStringProperty =
            DependencyProperty.Register("FormatString", typeof(string), typeof(DateTimeUpDown),
                new FrameworkPropertyMetadata(null, OnFormatStringChanged));

        private string _format;

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeUpDown)d).Render();
        }

        private static void OnFormatStringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeUpDown)d).OnFormatStringChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Takes the new format and renders the value again with it.
        /// </summary>
        protected virtual void OnFormatStringChanged(string oldValue, string newValue)
        {
            _format = newValue;
            Render();
        }

        private void Render()
        {
            Text = Value.HasValue ? Value.Value.ToString(_format) : string.Empty;
        }
    }
}
