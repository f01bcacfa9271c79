/*
 * Link-style button derived from RendalorButtonBase that adds a string Content property defaulting
 * to "LinkButton". Its static constructor registers that property. For this type only, it also
 * resets the inherited Command, CommandParameter and CommandTarget defaults to null and attaches
 * CommandChanged to Command.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabetro.Visualization
{
    public partial class RendalorLinkButton : RendalorButtonBase
    {
        /// <summary>
        /// Assigned in the static constructor, which runs before any instance is created.
        /// </summary>
        public static readonly DependencyProperty ContentProperty;

        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public RendalorLinkButton()
        {
            InitializeComponent();
        }

        static RendalorLinkButton()
        {
            //register the new properties with our custom  FrameworkPropertyMetadata

            ContentProperty = DependencyProperty.Register("Content", typeof(string), typeof(RendalorLinkButton),
              new FrameworkPropertyMetadata
              (
                  "LinkButton"
              ));

            //override the command metadata

            RendalorButtonBase.CommandProperty.OverrideMetadata(typeof(RendalorLinkButton),
                       new PropertyMetadata(null, CommandChanged));
            RendalorButtonBase.CommandParameterProperty.OverrideMetadata(typeof(RendalorLinkButton),
                new FrameworkPropertyMetadata(null));
            RendalorButtonBase.CommandTargetProperty.OverrideMetadata(typeof(RendalorLinkButton),
                new FrameworkPropertyMetadata(null));
        }
    }
}
