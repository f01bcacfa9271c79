/*
 * Edits an IPv4 address as four numeric text boxes, each held to IPMin..IPMax, and keeps them in
 * step with the IPAddress string property. A value assigned from outside is split on dots by
 * SetIPAddress, which fills the boxes and shows or hides _errorImage. Typed text goes the other
 * way: the text-changed handler joins the boxes back into IPAddress. The _isKeyDown flag tells the
 * two paths apart. It is raised by any key press and cleared by SetIPAddress. Key handling moves
 * focus between boxes, and leaving the whole control re-validates the joined text.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

/// <summary>
/// This is a usercontroll for mimic the behavior of IPAddress in .net
///If IP address input is invalid, an image indicator will be show up
/// </summary>
namespace Quabetro.Visualization
{
    public partial class RendalorIPAddressControl : UserControl
    {
        #region Ctor

        public RendalorIPAddressControl()
        {
            InitializeComponent();
            // LostFocus bubbles up from each inner box, so this also fires when focus only moves
            // between boxes; the handler filters that case out.
            this.LostFocus += new RoutedEventHandler(RendalorIPAddressControl_LostFocus);
        }

        #endregion Ctor

        #region IPAddress callback function

        /// <summary>
        /// Ignores null new values; any other value is run through SetIPAddress, and its result is
        /// stored in IsValidIPAddress.
        /// </summary>
        private static void OnIPAddressContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            RendalorIPAddressControl control = (RendalorIPAddressControl)sender;
            if (e.NewValue != null && e.NewValue != e.OldValue)
                control.OnIPAddressContentChanged(e.OldValue, e.NewValue);
        }

        private void OnIPAddressContentChanged(object oldValue, object newValue)
        {
            IsValidIPAddress = SetIPAddress(newValue.ToString());
        }

        #endregion IPAddress callback function

        #region DependencyProperty

        #region IPAddressBoxWidth

        public static readonly DependencyProperty IPAddressBoxWidthProperty =
           DependencyProperty.Register("IPAddressBoxWidth", typeof(int), typeof(RendalorIPAddressControl),
               new FrameworkPropertyMetadata(150));

        public int IPAddressBoxWidth
        {
            get { return (int)GetValue(IPAddressBoxWidthProperty); }
            set { SetValue(IPAddressBoxWidthProperty, value); }
        }

        #endregion IPAddressBoxWidth

        #region IPAddress

        /// <summary>
        /// WPF does not run the callback for this empty default, only when the value later changes.
        /// </summary>
        public static readonly DependencyProperty IPAddressProperty =
              DependencyProperty.Register("IPAddress", typeof(string), typeof(RendalorIPAddressControl),
                                       new FrameworkPropertyMetadata("",
                                                                     new PropertyChangedCallback(
                                                                         OnIPAddressContentChanged)));

        public string IPAddress
        {
            get { return (string)GetValue(IPAddressProperty); }
            set { SetValue(IPAddressProperty, value); }
        }

        #endregion IPAddress

        #endregion DependencyProperty

        #region IPAddress property for internal use

        /// <summary>
        /// While true, SetIPAddress leaves the box texts as they are, and tbIP_TextChanged pushes
        /// them into IPAddress; SetIPAddress clears it once past its length check.
        /// </summary>
        private bool _isKeyDown = false;

        private bool _isValidIPAddress = true;

        public bool IsValidIPAddress
        {
            get { return _isValidIPAddress; }
            set { _isValidIPAddress = value; }
        }

        #endregion IPAddress property for internal use

        #region Private helpers

        /// <summary>
        /// Text with fewer than four dot-separated parts returns false at once, leaving the boxes,
        /// the error image and _isKeyDown unchanged. Parts after the fourth are ignored, so
        /// "10.0.0.1.9" checks and shows only 10, 0, 0 and 1.
        /// </summary>
        private bool SetIPAddress(string ipAdress)
        {
            string[] IP = ipAdress.Split('.');
            if (IP.Length < IPLength)
            {
                return false;
            }
            else
            {
                bool isValidAddress = true;
                for (int i = 0; i < IPLength; i++)
                {
                    int num = 0;
                    if (!(isValidAddress = CheckValidAddress(IP[i], out num)))
                        break;
                }
                // Only externally set values are copied into the boxes; during typing the boxes
                // are the source of the value.
                if (!_isKeyDown)
                {
                    tbIP1.Text = IP[0];
                    tbIP2.Text = IP[1];
                    tbIP3.Text = IP[2];
                    tbIP4.Text = IP[3];
                }

                // An all-empty address counts as valid, so a cleared control shows no error even
                // though empty parts fail CheckValidAddress once no box has focus.
                if (tbIP1.Text == "" && tbIP2.Text == "" && tbIP3.Text == "" && tbIP4.Text == "")
                    isValidAddress = true;

                if (isValidAddress)
                    _errorImage.Visibility = Visibility.Hidden;
                else
                {
                    _errorImage.Visibility = Visibility.Visible;
                    _errorImage.ToolTip = string.Format("Invalid IP Adress. Please enter number between {0} and {1} ", IPMin, IPMax);
                }
                // After this, a later change counts as typed only if another key press comes
                // first.
                _isKeyDown = false;
                return isValidAddress;
            }
        }

        #endregion Private helpers

        #region KeyDown handler

        /// <summary>
        /// Any key press marks the next text change as typed. Keys whose source is not a TextBox
        /// fail the cast, and the empty catch lets them pass unhandled.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            _isKeyDown = true;
            int num = 0;
            try
            {
                TextBox tb = (TextBox)e.OriginalSource;

                // Tab is swallowed while the current box holds a bad value such as "300", so focus
                // stays until it is fixed; an empty box passes because it has focus.
                if (e.Key == Key.Tab)
                    if (!CheckValidAddress(tb.Text, out num))
                        e.Handled = true;
                // Back or Left with the caret at the start steps to the previous box, except from
                // the first box.
                if ((e.Key == Key.Back || e.Key == Key.Left) && tb.SelectionStart == 0)
                    if (tb.Name != "tbIP1")
                        tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                // Right with the caret at index 3 steps to the next box, except from the last box.
                if (e.Key == Key.Right && tb.SelectionStart == 3)
                    if (tb.Name != "tbIP4")
                        tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                // Delete in an empty box moves on to the next box.
                if (e.Key == Key.Delete && tb.SelectionStart == 0 && tb.Text == "" && tb.Name != "tbIP4")
                    tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            catch { }
        }

        #endregion KeyDown handler

        #region TextInput handler

        /// <summary>
        /// Text containing any non-numeric character, such as a dot or letter, is marked handled
        /// and never reaches the box. char.IsNumber also lets other numeric characters through, and
        /// int.TryParse then rejects them.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !e.Text.All(cc => char.IsNumber(cc));
        }

        #endregion TextInput handler

        #region Private helper function

        /// <summary>
        /// Acts only on typed changes. Boxes "192", "168", "" and "1" become IPAddress
        /// "192.168..1", which runs the property callback and validation.
        /// </summary>
        private void tbIP_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            if (_isKeyDown)
            {
                int num = 0;
                string[] IPItem = new string[]{tbIP1.Text,
                    tbIP2.Text ,
                    tbIP3.Text ,
                    tbIP4.Text };
                IPAddress = string.Join(".", IPItem);

                // Advances automatically once a box holds an in-range entry with the caret at
                // index 3, except in the last box.
                if (!tb.Text.Equals("") && tb.SelectionStart == 3 && tb.Name != "tbIP4"
                    && CheckValidAddress(tb.Text, out num))
                    tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// Empty text is valid only while one of the four boxes has keyboard focus, so a box can be
        /// cleared mid-edit. Otherwise the text must parse as an int within IPMin..IPMax: "255"
        /// passes, "256" fails. IPnum receives the parsed value, or 0 for empty text.
        /// </summary>
        private bool CheckValidAddress(string IP, out int IPnum)
        {
            if (IP == "" && (tbIP1.IsKeyboardFocused || tbIP2.IsKeyboardFocused || tbIP3.IsKeyboardFocused || tbIP4.IsKeyboardFocused))
            {
                IPnum = 0;
                return true;
            }
            if (int.TryParse(IP, out IPnum))
            {
                if (IPnum > IPMax || IPnum < IPMin)
                    return false;
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Forwards focus to the first box when the control itself, not a child, receives it.
        /// </summary>
        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is RendalorIPAddressControl)
                this.tbIP1.Focus();
        }

        /// <summary>
        /// Runs only once focus is outside all four boxes, and then re-validates the joined box
        /// texts; IPAddress itself is not changed here.
        /// </summary>
        private void RendalorIPAddressControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!tbIP1.IsKeyboardFocused && !tbIP2.IsKeyboardFocused && !tbIP3.IsKeyboardFocused && !tbIP4.IsKeyboardFocused)
            {
                string[] IPItem = new string[]{tbIP1.Text,
                    tbIP2.Text ,
                    tbIP3.Text ,
                    tbIP4.Text };
                IsValidIPAddress = SetIPAddress(string.Join(".", IPItem));
            }
        }

        #endregion Private helper function

        #region IPAddress constants:IPMax,IPMin,IPLength

        /// <summary>
        /// Range and part count used by CheckValidAddress, SetIPAddress and the error tooltip.
        /// </summary>
        public const int IPMax = 255;
        public const int IPMin = 0;
        public const int IPLength = 4;

        #endregion IPAddress constants:IPMax,IPMin,IPLength
    }
}
