using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabetro.Visualization
{
    public partial class RendalorAutoCompleteComboBox : ComboBox
    {
        private List<string> m_FilteredItems = new List<string>();

        public RendalorAutoCompleteComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Items must all be strings, because CopyTo into a string array fails otherwise.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            m_FilteredItems.Clear();
            string[] tmpString = new String[this.Items.Count];
            this.Items.CopyTo(tmpString, 0);
            m_FilteredItems.AddRange(tmpString);
        }

        /// <summary>
        /// Resets Filter when a user presses backspace/delete and he's the textbox is empty
        /// </summary>
        /// <param name="e">default parameter</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // This template part exists only after the template is applied, which has happened by
            // the time keys arrive.
            TextBox tbox = (TextBox)this.GetTemplateChild("PART_EditableTextBox");

            // When the key is backspace and the textbox is empty, return the whole items
            if ((e.Key == Key.Back || e.Key == Key.Delete) && string.IsNullOrEmpty(tbox.Text))
            {
                // Leaves m_FilteredItems as the last filter produced.
                base.OnKeyUp(e);
                return;
            }

            m_FilteredItems.Clear();
            String[] tmpString = new String[this.Items.Count];
            this.Items.CopyTo(tmpString, 0);
            m_FilteredItems.AddRange(tmpString);

            // Filter the Items
            m_FilteredItems = m_FilteredItems.FindAll(
                delegate(string s) {
                    return s.ToString().ToLower().StartsWith(tbox.Text.ToLower());
                }
            );

            if (m_FilteredItems.Count == 0)
            {
                // With no match, the last edit is reverted so the text always prefixes some item.
                tbox.Undo();
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Selects the first Item when a user clicks out
        /// </summary>
        /// <param name="e">default</param>
        void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Select the first item cos the auto selection feature doesnt work unless you press TAB

            TextBox txt = (TextBox)this.GetTemplateChild("PART_EditableTextBox");

            // Changes the text only for unmatched typed text while the drop-down is closed. It
            // uses the first filtered match, or clears the text when none remain.
            if (txt != null )
                if (!string.IsNullOrEmpty(txt.Text) && !this.Items.Contains(txt.Text) && !Items.Contains(this.Text))
                    if (!this.IsDropDownOpen)
                        if (m_FilteredItems.Count > 0)
                        txt.Text = m_FilteredItems[0].ToString();
                        else
                            txt.Text = "";

            base.OnLostFocus(e);
        }

        /// <summary>
        /// The template part is looked up on Loaded because it doesn't exist before the template is
        /// applied. Loaded comes again after each unload, so the handler is removed before it is
        /// added.
        /// </summary>
        void myCombo_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox txt = (TextBox)this.GetTemplateChild("PART_EditableTextBox");
            if (txt != null)
            {
                txt.LostFocus -= textBox_LostFocus;
                txt.LostFocus += textBox_LostFocus;
            }
        }
    }        
}
