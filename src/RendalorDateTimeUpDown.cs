/*
 * Extends the toolkit DateTimeUpDown so that the base handling of a format string change is
 * skipped when the new value is null or empty.
 */
using Xceed.Wpf.Toolkit;

namespace Quabetro.Visualization
{
    public class RendalorDateTimeUpDown : DateTimeUpDown
    {
        protected override void OnFormatStringChanged(string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(newValue))
                return;
            base.OnFormatStringChanged(oldValue, newValue);
        }
    }
}
