/*
 * Wraps an inner TextBox with input filtering, dirty tracking and range checking for one chosen
 * value type. Keystrokes are screened in OnPreviewTextInput, either one character at a time
 * through a FORMATS-keyed validator map or through the Mask pattern and the TypeName digit rules.
 * After each text change, RendalorEditBox_TextChanged reapplies the mask, restores the caret, then
 * updates IsDirty and the range error. OriginalText is the snapshot taken before each keystroke or
 * paste, and invalid text is reverted to it. Setting OriginalText, Min or Max raises events that
 * rerun the matching check once UserControl_Loaded has attached their handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using System.Collections;
using System.Globalization;

namespace Quabetro.Visualization
{
    public partial class RendalorEditBox : UserControl
    {
        /// <summary>
        /// CheckValueChanged writes this while CheckForDirty is true; once that flag is false the
        /// control leaves it at its last value.
        /// </summary>
        private bool _isDirty = false;
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;
            }
        }
        /// <summary>
        /// Message of the most recent failed conversion in ChangeType; being static, it is shared
        /// by every instance and is shown as the tooltip when Min or Max cannot be parsed.
        /// </summary>
        private static string _exceptionMessage;
        /// <summary>
        /// Turns on the OriginalText comparison in CheckValueChanged; while false, the control does
        /// not touch IsDirty.
        /// </summary>
        private bool _checkForDirty = false;
        public bool CheckForDirty
        {
            get
            {
                return _checkForDirty;
            }
            set
            {
                _checkForDirty = value;
            }
        }

        /// <summary>
        /// Text as it was before the latest keystroke or paste: OnPreviewTextInput and
        /// CommandPreviewExecuted overwrite it, and invalid values are reverted to it.
        /// </summary>
        private string _originalText = "";
        public string OriginalText
        {
            get
            {
                return _originalText;
            }

            set
            {   
                // The event fires only on a real change, so reassigning the same snapshot triggers
                // no dirty check.
                if (_originalText != value)
                {
                    _originalText = value;
                    OnOriginalTextUpdated();
                }
            }
        }
        /// <summary>
        /// Lower bound as text, parsed with the TypeName converter; an empty value is replaced by
        /// the type's MinValue on the first range check.
        /// </summary>
        private string _min = "";
        public string Min
        {
            get { return _min; }
            set
            {
                if (_min != value)
                {
                    _min = value;
                    // After load, RendalorEditBox_RangeValueUpdated is subscribed, so a new bound
                    // immediately revalidates the current text.
                    OnRangeValueUpdated();
                }
            }
        }
        /// <summary>
        /// Upper bound, handled like Min; an empty value is replaced by the type's MaxValue.
        /// </summary>
        private string _max = "";
        public string Max
        {
            get { return _max; }
            set
            {
                if (_max != value)
                {
                    _max = value;
                    OnRangeValueUpdated();
                }
            }
        }

        public int CaretIndex
        {
            get { return _textBox.CaretIndex; }
            set
            {
                _textBox.CaretIndex = value;
            }
        }
        /// <summary>
        /// Name passed to Type.GetType, for example System.Int32. System.String turns off the
        /// numeric keystroke filter and the range check. A name that does not resolve to a value
        /// type makes the box read-only with an error on the first range check of non-empty text.
        /// </summary>
        private string _typeName = "System.String";
        public string TypeName
        {
            get { return _typeName; }
            set
            {
                _typeName = value;
            }
        }
        /// <summary>
        /// True while the error image is shown, which CheckValueInRange or an unresolvable TypeName
        /// causes; empty text hides it again.
        /// </summary>
        public bool HasError
        {
            get
            {
                if (_errorImage.Visibility == Visibility.Visible)
                    return true;
                else
                    return false;
            }
        }


        /// <summary>
        /// When true, out-of-range or unparsable text is replaced by OriginalText instead of
        /// showing the error image.
        /// </summary>
        public static readonly DependencyProperty SetBackToPreviousTextValueOnInvalidValueProperty =
            DependencyProperty.Register("SetBackToPreviousTextValueOnInvalidValue", typeof(bool), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata(false));

        public bool SetBackToPreviousTextValueOnInvalidValue
        {
            get { return (bool)GetValue(SetBackToPreviousTextValueOnInvalidValueProperty); }
            set { SetValue(SetBackToPreviousTextValueOnInvalidValueProperty, value); }
        }

        public string CurrentText
        {
            get { return _textBox.Text; }
            set { }
        }

        public static readonly DependencyProperty CurrentTextProperty =
            DependencyProperty.Register("CurrentText", typeof(string), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata(""));

        /// <summary>
        /// Seeded from OriginalText on load when it is still empty and not data-bound.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata(""));

        public int TextBoxWidth
        {
            get { return (int)GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }

        public static readonly DependencyProperty TextBoxWidthProperty =
            DependencyProperty.Register("TextBoxWidth", typeof(int), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata(50));


        public int TextBoxHeight
        {
            get { return (int)GetValue(TextBoxHeightProperty); }
            set { SetValue(TextBoxHeightProperty, value); }
        }

        public static readonly DependencyProperty TextBoxHeightProperty =
            DependencyProperty.Register("TextBoxHeight", typeof(int), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata(20));


        public Brush TextBoxBorderBrush
        {
            get { return (Brush)GetValue(TextBoxBorderBrushProperty); }
            set { SetValue(TextBoxBorderBrushProperty, value); }
        }

        public static readonly DependencyProperty TextBoxBorderBrushProperty =
            DependencyProperty.Register("TextBoxBorderBrush", typeof(Brush), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata(Brushes.Gray));

        /// <summary>
        /// Mask pattern: '0' digit, '9' digit or space, '#' digit, space, '+' or '-', 'L' ASCII
        /// letter, '?' ASCII letter or space, 'C' letter or digit, 'c' letter, digit or space; any
        /// other character must appear literally. An empty mask disables masking.
        /// </summary>
        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata(""));

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata(0));

        /// <summary>
        /// Mask-filtered text from the last change; when the text overflows the mask,
        /// FindDifference compares against it to locate what was inserted.
        /// </summary>
        private string prevText = "";

        private bool m_hideCursor = false;

        /// <summary>
        /// Characters rejected by IsOutputDescription, and so by the OUTPUT_DESCRIPTION format.
        /// </summary>
        private char[] m_carrOutputDescriptionFilter =
            new char[]{  '\\', '/', ':', '*', '?', '<', '>', '.',
            '|', ',', '\'', '`', '"'};

        public RendalorEditBox()
        {
            InitializeComponent();

            // RendalorEditBox_TextChanged casts its sender to TextBox, so this event must be
            // raised with the inner TextBox as sender, as _textBox_TextChanged does.
            TextChanged += RendalorEditBox_TextChanged;
            // handledEventsToo is true, so paste commands are seen even after the inner TextBox
            // marks them handled; the preview handler snapshots OriginalText and the executed
            // handler checks the pasted result.
            AddHandler(CommandManager.ExecutedEvent, new RoutedEventHandler(CommandExecuted), true);
            AddHandler(CommandManager.PreviewExecutedEvent, new RoutedEventHandler(CommandPreviewExecuted), true);
            MouseDown += new MouseButtonEventHandler(RendalorEditBox_MouseDown);

            // One validator per format; REGULAR has no entry, so Validate accepts every character
            // for it.
            m_formatCheckingMap.Add(FORMATS.FLOAT, new ValidateChar(IsFloat));
            m_formatCheckingMap.Add(FORMATS.INTEGER, new ValidateChar(IsInteger));
            m_formatCheckingMap.Add(FORMATS.OUTPUT_DESCRIPTION, new ValidateChar(IsOutputDescription));
            m_formatCheckingMap.Add(FORMATS.UNSIGNED_FLOAT, new ValidateChar(IsUnsignedFloat));
            m_formatCheckingMap.Add(FORMATS.UNSIGNED_INTEGER, new ValidateChar(IsUnsignedInteger));
        }

        /// <summary>
        /// If Text is not bound and still empty, it takes OriginalText. The change handlers are
        /// attached here, so OriginalText, Min or Max changes made before load do not rerun the
        /// checks.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (GetBindingExpression(TextProperty) == null && Text == "")
                Text = OriginalText;
            OriginalTextUpdated += new OriginalTextEventHanlder(RendalorEditBox_OriginalTextUpdated);
            RangeValueUpdated += new RangeValueUpdatedEventHanlder(RendalorEditBox_RangeValueUpdated);

        }
        /// <summary>
        /// Setting e.Handled to true drops the input before it reaches the TextBox. The current
        /// text is first saved to OriginalText, which also fires the dirty check, so a later revert
        /// restores the text as it was before this keystroke.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            OriginalText = _textBox.Text;
            // In format mode only the first character of the composition is checked, against the
            // validator for FormatForValidationOfTextBoxExEnabled; the Mask and TypeName rules are
            // skipped.
            if (ValidationForTextBoxExEnabled)
            {
                char[] cCharacter = e.Text.ToCharArray();
                e.Handled = ValidateCharacterForTextbox(cCharacter[0]);
            }
            else
            {
                if (Mask != "")
                {
                    // Once the text fills the mask, all further input is dropped, wherever the
                    // caret is.
                    if (_textBox.Text.Length >= Mask.Length)
                    {
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        char[] charsToAdd = e.Text.ToCharArray();                        
                        // Each incoming character is matched against the mask character at the
                        // same offset from the caret. Example: with Mask "00-00", text "12" and
                        // the caret at 2, '-' passes the literal case and '5' is rejected.
                        char[] expectedChars = Mask.Substring(_textBox.CaretIndex, charsToAdd.Length).ToCharArray();

                        for (int i = 0; i < expectedChars.Length; i++)
                        {
                            switch (expectedChars[i])
                            {
                                case '0':
                                    if (charsToAdd[i] < '0' || charsToAdd[i] > '9')
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                                case '9':
                                    if ((charsToAdd[i] < '0' && charsToAdd[i] != ' ') || charsToAdd[i] > '9')
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                                case '#':
                                    if (
                                        (charsToAdd[i] < '0' && charsToAdd[i] != ' ' && charsToAdd[i] != '+' && charsToAdd[i] != '-')
                                        ||
                                        (charsToAdd[i] > '9')
                                        )
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                                case 'L':
                                    if ((charsToAdd[i] < 'A' || charsToAdd[i] > 'Z') && (charsToAdd[i] < 'a' || charsToAdd[i] > 'z'))
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                                case '?':
                                    if ((charsToAdd[i] < 'A' && charsToAdd[i] != ' ' || charsToAdd[i] > 'Z')
                                        && (charsToAdd[i] < 'a' || charsToAdd[i] > 'z'))
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                                case 'C':
                                    if (((charsToAdd[i] < 'A') || (charsToAdd[i] > 'Z')) &&
                                        ((charsToAdd[i] < 'a') || (charsToAdd[i] > 'z')) &&
                                        ((charsToAdd[i] < '0') || (charsToAdd[i] > '9')))
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                                case 'c':
                                    if (((charsToAdd[i] < 'A') || (charsToAdd[i] > 'Z')) &&
                                        ((charsToAdd[i] < 'a') || (charsToAdd[i] > 'z')) &&
                                        ((charsToAdd[i] < '0' && charsToAdd[i] != ' ') || (charsToAdd[i] > '9')))
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                                default:
                                    if (charsToAdd[i] != expectedChars[i])
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                            }
                        }

                    }
                }
                // TypeName rules run after the mask, so a character must satisfy both.
                if (TypeName != "System.String")
                {
                    if (TypeName == "System.Double" || TypeName == "System.Single")
                    {
                        // The text is read from the inner TextBox, which does not contain the
                        // composed character yet.
                        String text = ((TextBox)e.OriginalSource).Text;
                        // For Double and Single a character passes if it is a digit, a '.' or 'e'
                        // not yet in the text (case-insensitive), or a sign that is not yet in the
                        // text, follows an 'e' or 'E' at the end of the text, or goes at position 0.
                        e.Handled = !e.Text.All(cc => (char.IsNumber(cc) ||
                                                      ((cc == '.' ||
                                                        e.Text.Equals("e", StringComparison.CurrentCultureIgnoreCase)) &&
                                                       !text.ToUpper().Contains(cc.ToString().ToUpper()))
                                                      || ((cc == '+' || cc == '-') &&
                                                          (!text.Contains(cc) ||
                                                     !(text.IndexOf("e") != (text.Length - 1) &&
                                                       text.IndexOf("E") != (text.Length - 1)) ||
                                                      ((TextBox)e.OriginalSource).CaretIndex == 0))));
                    }
                    else if (TypeName.Contains("UInt"))
                    {
                        // Names containing "UInt", such as System.UInt32, accept digits only.
                        e.Handled = !e.Text.All(cc => (char.IsNumber(cc)));
                    }
                    else
                    {
                        // Every other non-string type accepts digits and '-' at any position; a
                        // misplaced sign makes the text unparsable, which CheckValueInRange then
                        // reports.
                        e.Handled = !e.Text.All(cc => (char.IsNumber(cc) || cc == '-'));
                    }
                }
            }
        }

        /// <summary>
        /// Masking is skipped in format mode, but the dirty and range checks at the end still run.
        /// </summary>
        private void RendalorEditBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox target = (TextBox)sender;
            // Empty text clears the error image; CheckValueInRange skips empty text, so nothing
            // else would hide it.
            if (target.Text == "")
            {
                _errorImage.Visibility = Visibility.Hidden;
            }
            if (!ValidationForTextBoxExEnabled)
            {
                if (Mask != "")
                {
                    int index = -1;
                    int amount = 1;
                    // Text longer than the mask, such as after a paste, which bypasses
                    // OnPreviewTextInput, is cut back. FindDifference gives the start and length
                    // of the run inserted since prevText. If no run is found, the text is cut at
                    // the first difference and padded with '!' to the mask length; the filter
                    // below drops those pad characters unless the mask holds a literal '!'.
                    if (target.Text.Length > Mask.Length)
                    {
                        int[] recommendedIndexAndChanged = FindDifference(prevText, target.Text);
                        index = recommendedIndexAndChanged[0];
                        if (recommendedIndexAndChanged[1] <= 0)
                        {
                            target.Text = target.Text.Substring(0, index);
                            string strRep = "";
                            for (int j = target.Text.Length; j < Mask.Length; j++)
                            {
                                strRep += "!";
                            }
                            target.Text += strRep;
                        }
                        else
                        {
                            // Removes just the inserted run. Example: prevText "12-3" and text
                            // "12x-3" give index 2 and amount 1, leaving "12-3".
                            amount = recommendedIndexAndChanged[1];
                            target.Text = target.Text.Substring(0, index) + target.Text.Substring(index + amount);
                        }
                    }
                    // valid values only
                    char[] inputChars = target.Text.ToCharArray();
                    // A character is kept only if it fits the mask character at its own position;
                    // rejected ones are dropped, so later characters shift left. Example: Mask
                    // "00-00" and text "1a-3" keep '1', drop 'a', keep '-' and '3', giving "1-3".
                    char[] refChars = Mask.Substring(0, inputChars.Length).ToCharArray();

                    string result = "";
                    for (int i = 0; i < refChars.Length; i++)
                    {
                        switch (refChars[i])
                        {
                            case '0':
                                if (inputChars[i] >= '0' && inputChars[i] <= '9')
                                {
                                    result += Convert.ToString(inputChars[i]);
                                }
                                break;
                            case '9':
                                if ((inputChars[i] >= '0' && inputChars[i] <= '9') || inputChars[i] == ' ')
                                {
                                    result += Convert.ToString(inputChars[i]);
                                }
                                break;
                            case '#':
                                if (
                                    (inputChars[i] >= '0' && inputChars[i] <= '9') ||
                                    (inputChars[i] == ' ' || inputChars[i] == '+') ||
                                    inputChars[i] == '-'
                                    )
                                {
                                    result += Convert.ToString(inputChars[i]);
                                }
                                break;
                            case 'L':
                                if ((inputChars[i] >= 'A' && inputChars[i] <= 'Z') || (inputChars[i] >= 'a' && inputChars[i] <= 'z'))
                                {
                                    result += Convert.ToString(inputChars[i]);
                                }
                                break;
                            case '?':
                                if (((inputChars[i] >= 'A') && (inputChars[i] <= 'Z') || inputChars[i] == ' ') ||
                                    ((inputChars[i] >= 'a') && (inputChars[i] <= 'z')))
                                {
                                    result += Convert.ToString(inputChars[i]);
                                }
                                break;
                            case 'C':
                                if (((inputChars[i] >= 'A') && (inputChars[i] <= 'Z')) ||
                                    ((inputChars[i] >= 'a') && (inputChars[i] <= 'z')) ||
                                    ((inputChars[i] >= '0') && (inputChars[i] <= '9')))
                                {
                                    result += Convert.ToString(inputChars[i]);
                                }
                                break;

                            case 'c':
                                if (((inputChars[i] >= 'A') && (inputChars[i] <= 'Z')) ||
                                    ((inputChars[i] >= 'a') && (inputChars[i] <= 'z')) ||
                                    ((inputChars[i] >= '0') && (inputChars[i] <= '9')) ||
                                    inputChars[i] == ' ')
                                {
                                    result += Convert.ToString(inputChars[i]);
                                }
                                break;
                            default:
                                if (inputChars[i] == refChars[i])
                                {
                                    result += Convert.ToString(inputChars[i]);
                                }
                                break;

                        }
                    }
                    target.Text = result;
                    // prevText is assigned only here, so it holds the last mask-filtered result.
                    prevText = result;
                    // The caret goes to the offset of the first change, moved past any net
                    // insertion. Example: typing '3' at offset 2 adds 1 and removes 0, so the
                    // caret lands at 3; a deletion leaves it at the offset.
                    index = e.Changes.ToArray()[0].Offset;
                    if (e.Changes.ToArray()[0].AddedLength >= e.Changes.ToArray()[0].RemovedLength)
                    {
                        index += e.Changes.ToArray()[0].AddedLength - e.Changes.ToArray()[0].RemovedLength;
                    }
                    target.CaretIndex = index;
                }
            }
            // Both checks use the text after masking.
            CheckValueChanged(target.Text);
            CheckValueInRange(target.Text);
        }

        /// <summary>
        /// Returns {start, length} of the run inserted into previous to produce changed. With no
        /// mismatch inside previous, the run is the tail: "12" to "123" gives {2, 1}. Otherwise the
        /// length is where LastIndexOf finds the rest of previous in changed, minus the start; a
        /// negative length means that rest was not found. changed must be at least as long as
        /// previous.
        /// </summary>
        public int[] FindDifference(string previous, String changed)
        {
            int index = -1;
            for (int i = 0; i < previous.Length; i++)
            {
                if (previous.ToCharArray()[i] != changed.ToCharArray()[i])
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return new int[] { previous.Length, changed.Substring(previous.Length).Length };
            }
            else
            {
                return new int[] { index, changed.LastIndexOf(previous.Substring(index)) - index };
            }
        }

        /// <summary>
        /// Handlers for the OriginalText and Min/Max change events, attached in UserControl_Loaded.
        /// </summary>
        private void RendalorEditBox_OriginalTextUpdated()
        {
            CheckValueChanged(_textBox.Text);
        }
        private void RendalorEditBox_RangeValueUpdated()
        {
            CheckValueInRange(_textBox.Text);
        }
        /// <summary>
        /// Uses ordinal comparison. Because OriginalText is retaken before each keystroke and
        /// paste, IsDirty reflects the difference from that latest snapshot.
        /// </summary>
        private void CheckValueChanged(string currentText)
        {
            if (CheckForDirty)
            {
                if (!OriginalText.Equals(currentText))
                {
                    IsDirty = true;
                }
                else
                {
                    IsDirty = false;
                }
            }
        }
        /// <summary>
        /// Parses the text as TypeName through the generic ChangeType and fills empty bounds from
        /// the type's limits. When the value is outside [Min, Max] or cannot be parsed, it either
        /// shows the error image or reverts to OriginalText. String types and empty text are never
        /// checked.
        /// </summary>
        private void CheckValueInRange(string currentText)
        {
            if (TypeName != "System.String" && currentText != "")
            {
                MethodInfo mi = GetMethodInfoForValidTypeName();

                if (mi != null)
                {
                    // oValue is a boxed T, or null when the conversion failed.
                    object oValue = mi.Invoke(null, new object[] { currentText });
                    // An empty bound is filled from the type's MinValue or MaxValue, written in the
                    // current culture that ChangeType parses with. The Min and Max setters raise
                    // RangeValueUpdated, which re-enters this method before it continues.
                    if (Min == "")
                    {
                        // Double uses the round-trip "R" format, so the bound parses back to
                        // exactly the same value.
                        if(TypeName == "System.Double")
                            Min = (Double.MinValue).ToString("R", CultureInfo.CurrentCulture);
                        else
                            Min = GetMinMaxValue("MinValue");
                    }
                    if (Max == "")
                    {
                        if (TypeName == "System.Double")
                            Max = (Double.MaxValue).ToString("R", CultureInfo.CurrentCulture);
                        else
                            Max = GetMinMaxValue("MaxValue");
                    }

                    // The bounds are reparsed on every check with the same converter as the value.
                    object oMin = mi.Invoke(null, new object[] { Min});
                    object oMax = mi.Invoke(null, new object[] { Max});

                    if (oValue != null && oMin != null && oMax != null)
                    {
                        // Both sides are boxed values of the same type, so the comparison uses
                        // that type's own ordering; both bounds are inclusive.
                        if (Comparer.DefaultInvariant.Compare(oValue, oMin) < 0 ||
                            Comparer.DefaultInvariant.Compare(oValue, oMax) > 0)
                        {
                            if (SetBackToPreviousTextValueOnInvalidValue)
                            {
                                _textBox.Text = OriginalText;
                            }
                            else
                            {
                                _errorImage.Visibility = Visibility.Visible;
                                _errorImage.ToolTip = string.Format("Out of Range ( {0} , {1} )", Min, Max);
                            }
                        }
                        else
                        {
                            _errorImage.Visibility = Visibility.Hidden;
                        }
                    }
                    else if (oValue == null && oMin != null && oMax != null)
                    {
                        // Unparsable text with valid bounds. The partial entries "-", "." and "-."
                        // are never reverted, so typing a number can continue; they show the error
                        // image instead.
                        if (SetBackToPreviousTextValueOnInvalidValue &&
                            (currentText != "-" && currentText != "." && currentText != "-."))
                        {
                            _textBox.Text = OriginalText;
                        }
                        else
                        {
                            _errorImage.Visibility = Visibility.Visible;
                            _errorImage.ToolTip = string.Format("Out of Range ( {0} , {1} )", Min, Max);
                        }
                    }
                    else
                    {
                        // Reached when Min or Max cannot be parsed; the tooltip shows the message
                        // from whichever ChangeType call failed most recently.
                        if (SetBackToPreviousTextValueOnInvalidValue)
                        {
                            _textBox.Text = OriginalText;
                        }
                        else
                        {
                            _errorImage.Visibility = Visibility.Visible;
                            _errorImage.ToolTip = _exceptionMessage;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Reads a public static field such as MaxValue from the TypeName type. The en-US culture
        /// argument goes only to InvokeMember; ToString formats the result in the current culture.
        /// </summary>
        private string GetMinMaxValue(string member)
        {
            Type valueType = System.Type.GetType(TypeName);
            return valueType.InvokeMember(member, BindingFlags.GetField, null, null, null, new CultureInfo("en-US", true)).ToString();
        }
        /// <summary>
        /// Closes ChangeType over the TypeName type. A null type from an unresolved name, or a type
        /// that is not a struct, makes the lookup throw. The box is then locked read-only with a
        /// red background and an error tooltip, and null is returned so no range check runs.
        /// </summary>
        private MethodInfo GetMethodInfoForValidTypeName()
        {
            Type valueType = System.Type.GetType(TypeName);
            try
            {
                return this.GetType().GetMethod("ChangeType").MakeGenericMethod(new[] { valueType });
            }
            catch
            {
                _errorImage.Visibility = Visibility.Visible;
                _textBox.Background = Brushes.Red;
                _textBox.IsReadOnly = true;
                _errorImage.ToolTip = "Invalid TypeName";
                return null;
            }
        }
        /// <summary>
        /// Converts text with the type's TypeConverter; any failure stores the exception message in
        /// the shared _exceptionMessage and returns null. GetMethodInfoForValidTypeName finds it by
        /// name through reflection, so it must stay public and keep this name.
        /// </summary>
        public static Nullable<T> ChangeType<T>(string value) where T : struct
        {
            try
            {
                return (T)(TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value));
            }
            catch (Exception ex)
            {
                _exceptionMessage = ex.Message;
                return null;
            }
        }

        public void Select(int index, int length)
        {
            _textBox.Select(index, length);
        }

        /// <summary>
        /// Raised by _textBox_TextChanged with the inner TextBox's sender and arguments; the
        /// constructor subscribes the mask and range logic to it.
        /// </summary>
        public event TextChangedHandler TextChanged;

        public delegate void TextChangedHandler(object sender, TextChangedEventArgs e);

        private void _textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextChanged != null)
                this.TextChanged(sender, e);
        }

        public event OriginalTextEventHanlder OriginalTextUpdated;

        public delegate void OriginalTextEventHanlder();

        /// <summary>
        /// The OriginalText setter calls this on each real change.
        /// </summary>
        public void OnOriginalTextUpdated()
        {
            if (OriginalTextUpdated != null)
                OriginalTextUpdated();
        }

        public event RangeValueUpdatedEventHanlder RangeValueUpdated;

        public delegate void RangeValueUpdatedEventHanlder();

        public void OnRangeValueUpdated()
        {
            if (RangeValueUpdated != null)
                RangeValueUpdated();
        }

        /// <summary>
        /// Focus landing on the control itself is passed on to the inner TextBox; focus events
        /// bubbling up from the TextBox are ignored.
        /// </summary>
        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is RendalorEditBox)
                _textBox.Focus();
        }

        /// <summary>
        /// Switches OnPreviewTextInput to the per-character validators instead of Mask and
        /// TypeName, and turns off masking on text change.
        /// </summary>
        public bool ValidationForTextBoxExEnabled
        {
            get { return (bool)GetValue(ValidationForTextBoxExEnabledProperty); }
            set { SetValue(ValidationForTextBoxExEnabledProperty, value); }
        }

        public bool HideCursor
        {
            get { return m_hideCursor; }
            set { m_hideCursor = value; }
        }

        /// <summary>
        /// A FORMATS value stored as int; the default, REGULAR, accepts every character.
        /// </summary>
        public int FormatForValidationOfTextBoxExEnabled
        {
            get { return (int)GetValue(FormatForValidationOfTextBoxExEnabledProperty); }
            set { SetValue(FormatForValidationOfTextBoxExEnabledProperty, value); }
        }
        

        public static readonly DependencyProperty ValidationForTextBoxExEnabledProperty =
            DependencyProperty.Register("ValidationForTextBoxExEnabled", typeof(bool), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty FormatForValidationOfTextBoxExEnabledProperty =
            DependencyProperty.Register("FormatForValidationOfTextBoxExEnabled", typeof(int), typeof(RendalorEditBox),
            new FrameworkPropertyMetadata((int)FORMATS.REGULAR));


        public bool Validate()
        {
            return  Validate(_textBox.Text);
        }
        /// <summary>
        /// REGULAR, and formats missing from the map, accept every character; null text counts as
        /// invalid.
        /// </summary>
        public bool Validate(string textToValidate)
        {
            if (textToValidate == null){

                return false;
            }

            // The sign and point validators also read the live TextBox text and selection, so the
            // result depends on them as well as on textToValidate.
            foreach (char c in textToValidate)
            {
                if (m_formatCheckingMap.ContainsKey((FORMATS)FormatForValidationOfTextBoxExEnabled) &&
                    !m_formatCheckingMap[(FORMATS)FormatForValidationOfTextBoxExEnabled](c))
                {
                    return false;
                }   
            }
            return true;
        }

        /// <summary>
        /// Returns true when the character must be rejected, the inverse of the validators; REGULAR
        /// and unmapped formats reject nothing.
        /// </summary>
        private bool ValidateCharacterForTextbox(char characterEnteredInTextbox)
        {
            bool isValidationFailed = false;
            
            if (ValidationForTextBoxExEnabled)
            {
                if (FormatForValidationOfTextBoxExEnabled == (int)FORMATS.REGULAR)
                {
                    return isValidationFailed;
                }
                if (m_formatCheckingMap.ContainsKey((FORMATS)FormatForValidationOfTextBoxExEnabled))
                {
                    isValidationFailed = !m_formatCheckingMap[
                        (FORMATS)FormatForValidationOfTextBoxExEnabled](characterEnteredInTextbox);   
                }
            }
            return isValidationFailed;
            
        }

        private void RendalorEditBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (ValidationForTextBoxExEnabled)
            {
                if (_textBox.IsReadOnly)
                {
                    if (HideCursor) 
                    {
                    }
                }
            }
        }

        private delegate bool ValidateChar(char c);

        /// <summary>
        /// Char.IsDigit also accepts non-ASCII decimal digits.
        /// </summary>
        private bool IsUnsignedInteger(char cInput)
        {
            if (Char.IsDigit(cInput))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// '-' is allowed into empty text, or when the text has no leading '-' and the selection
        /// starts at 0. Example: text "12" with the caret at 0 accepts '-', giving "-12"; text
        /// "-12" rejects it.
        /// </summary>
        private bool IsInteger(char cInput)
        {

            if (Char.IsDigit(cInput))
            {
                return true;
            }
            else if (cInput == '-')
            {
                if (_textBox.Text.Length == 0)
                {
                    return true;
                }
                else
                {
                    return _textBox.Text[0] != '-' && _textBox.SelectionStart == 0;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Allows digits, and a '.' only while the text holds none. Example: "1.5" rejects another
        /// '.', while "15" accepts one.
        /// </summary>
        private bool IsUnsignedFloat(char cInput)
        {
            bool isValid = false;

            if (cInput == '.')
            {
                int counter = 0;
                for (int i = 0; i < _textBox.Text.Length; i++)
                {
                    if (_textBox.Text[i] == '.')
                    {
                        counter++;
                        break;
                    }
                }

                if (counter == 0)
                {
                    isValid = true;
                }
            }
            else if (Char.IsDigit(cInput))
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Adds IsInteger's sign rule on top of IsUnsignedFloat.
        /// </summary>
        private bool IsFloat(char cInput)
        {
            if (cInput == '-')
            {
                if (_textBox.Text.Length == 0)
                {
                    return true;
                }
                else
                {
                    return _textBox.Text[0] != '-' && _textBox.SelectionStart == 0;
                }
            }
            else
                return IsUnsignedFloat(cInput);
        }

        private bool IsOutputDescription(char c)
        {
            foreach (char reserved in m_carrOutputDescriptionFilter)
            {
                if (c == reserved)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stored as int in FormatForValidationOfTextBoxExEnabled, so the declaration order fixes
        /// the numbers callers use: UNSIGNED_INTEGER is 0 and REGULAR is 5.
        /// </summary>
        public enum FORMATS
        {
            UNSIGNED_INTEGER,
            INTEGER,
            UNSIGNED_FLOAT,
            FLOAT,
            OUTPUT_DESCRIPTION,
            REGULAR
        }

        /// <summary>
        /// Filled in the constructor; REGULAR is not a key.
        /// </summary>
        private Dictionary<FORMATS, ValidateChar> m_formatCheckingMap = new Dictionary<FORMATS, ValidateChar>();
        /// <summary>
        /// After a paste in OUTPUT_DESCRIPTION format, text containing a reserved character is
        /// replaced by OriginalText, which CommandPreviewExecuted saved before the paste. Other
        /// formats are not rechecked here.
        /// </summary>
        private void CommandExecuted(object sender, RoutedEventArgs e)
        {
            if ((e as ExecutedRoutedEventArgs).Command == ApplicationCommands.Paste)
            {
                if (ValidationForTextBoxExEnabled && FormatForValidationOfTextBoxExEnabled == (int)FORMATS.OUTPUT_DESCRIPTION)
                {
                    if (!Validate())
                    {
                        _textBox.Text = OriginalText;
                        e.Handled = true;
                    }
                    
                }                
            }
        }

        /// <summary>
        /// Runs before the paste executes, so OriginalText holds the text as it was before pasting.
        /// </summary>
        private void CommandPreviewExecuted(object sender, RoutedEventArgs e)
        {
            if ((e as ExecutedRoutedEventArgs).Command == ApplicationCommands.Paste)
            {
                 OriginalText = _textBox.Text;    
            }
        }
    }
}
